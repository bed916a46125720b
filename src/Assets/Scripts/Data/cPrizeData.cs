/*
 * Reads and changes per-table prize counts kept in cMasterPrefs.Instance. Each table maps a prize
 * id to an mPrizeSet of yellow, blue and red counts, addressed by color codes 0, 1 and 2. Lookups
 * give null or 0 when the table or prize is missing. All changes go through AddTablePrizeCount
 * with a signed amount. IsImportantPrize asks cQuestData which quest card is in progress on a
 * table and checks whether a still-locked cell of that card asks for the given prize and color.
 */
using System.Collections.Generic;
using UnityEngine;

public static class cPrizeData
{
    private const int TotalCellsPerCard = 12;

    /// <summary>
    /// Returns null when the table has no prize dictionary or the prize id is not a key in it.
    /// </summary>
    public static mPrizeSet GetPrizeForTable(int tableId, int prizeId)
    {
        Dictionary<int, mPrizeSet> tablePrizesDict = cMasterPrefs.Instance.GetTablePrizes(tableId);

        if (tablePrizesDict != null && tablePrizesDict.ContainsKey(prizeId))
        {
            return tablePrizesDict[prizeId];
        }
        return null;
    }

    /// <summary>
    /// Returns 0 for a missing prize and -1 for a color outside 0 to 2.
    /// </summary>
    public static int GetCountForPrizeWithColor(int tableId, int prizeId, int color)
    {
        mPrizeSet tablePrize = GetPrizeForTable(tableId, prizeId);
        if (tablePrize == null)
        {
            return 0;
        }
        switch (color)
        {
            case (0):
                return tablePrize.yellowCount;

            case (1):
                return tablePrize.blueCount;

            case (2):
                return tablePrize.redCount;

            default:
                Debug.LogError("tried to get prize with invalid color :" + color);
                return -1;
        }
    }

    public static int GetAllPrizesCount(int tableId)
    {
        Dictionary<int, mPrizeSet> tablePrizesDict = cMasterPrefs.Instance.GetTablePrizes(tableId);
        int prizesCount = 0;

        if (tablePrizesDict == null)
        {
            Debug.LogError("allPrizesDict was null in GetAllPrizesCount(int tableId)");
        }
        else
        {
            // Walks keys 1..Count, so the keys must run without gaps from 1; a gap makes the
            // indexer throw KeyNotFoundException.
            for (int i = 1; i <= tablePrizesDict.Count; i++)
            {
                mPrizeSet aPrize = tablePrizesDict[i];

                prizesCount += aPrize.yellowCount;
                prizesCount += aPrize.blueCount;
                prizesCount += aPrize.redCount;
            }
        }

        return prizesCount;
    }

    /// <summary>
    /// With reqQuantity 0 this is true for any valid color, even a missing prize (0 &gt;= 0). An
    /// invalid color gives -1 and fails any reqQuantity of 0 or more.
    /// </summary>
    public static bool HasEnoughPrize(int tableId, int prizeId, int color, int reqQuantity)
    {
        return (GetCountForPrizeWithColor(tableId, prizeId, color) >= reqQuantity);
    }

    public static void AddPrize(int tableId, int prizeId, int color)
    {
        cMasterPrefs.Instance.AddTablePrizeCount(tableId, prizeId, color, 1);
    }

    /// <summary>
    /// Each recipe slot has a fixed color: prize1 is yellow (0), prize2 blue (1), prize3 red (2).
    /// </summary>
    public static void ConsumePrizeWithRecipe(int tableId, mRecipe recipe)
    {
        ConsumePrizeWithAmount(tableId, recipe.prize1, 0, recipe.prize1Count);
        ConsumePrizeWithAmount(tableId, recipe.prize2, 1, recipe.prize2Count);
        ConsumePrizeWithAmount(tableId, recipe.prize3, 2, recipe.prize3Count);
    }

    public static void ConsumePrizeWithAmount(int tableId, int prizeId, int color, int decrement)
    {
        // The amount is negated and passed as a delta; whether a count may drop below zero depends
        // on AddTablePrizeCount.
        cMasterPrefs.Instance.AddTablePrizeCount(tableId, prizeId, color, -1 * decrement);
    }

    /// <summary>
    /// Any table other than TT_First is treated as the jungle table, whose prizes only matter once
    /// the Shield card (tier 2) is revealed. An exception from the quest lookups is logged and
    /// gives false.
    /// </summary>
    public static bool IsImportantPrize(int tableId, int prizeId, int PrizeColor)
    {
        try
        {
            if (tableId == (int)TableType.TT_First)
            {
                int questId = cQuestData.GetCurrentCardInProgressId((int)TableType.TT_First);

                if (questId == -1)
                {
                    return false;
                }
                else
                {
                    return IsPrizeRequiredForQuest(questId, prizeId, PrizeColor);
                }
            }
            else
            {
                bool jungleIsReady = cQuestData.IsCardRevealed(cQuestData.cCard_Shield);

                if (jungleIsReady)
                {
                    int questId = cQuestData.GetCurrentCardInProgressId((int)TableType.TT_Jungle);
                    if (questId == -1)
                    {
                        return false;
                    }
                    else
                    {
                        return IsPrizeRequiredForQuest(questId, prizeId, PrizeColor);
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Checks the 12 cells of card questId in gEconomy.questCardsList; only a still-locked Prize
    /// cell with both the same prize id and the same color counts.
    /// </summary>
    private static bool IsPrizeRequiredForQuest(int questId, int prizeId, int PrizeColor)
    {
        for (int i = 0; i < TotalCellsPerCard; i++)
        {
            bool isCellLocked = cQuestData.IsCellLocked(questId, i);

            if (isCellLocked)
            {
                mQuestCell aCell = gEconomy.questCardsList[questId].cellsList[i];

                CellType aCellType = (CellType)aCell.type;

                if (aCellType == CellType.Prize)
                {
                    if (prizeId == aCell.prizeId && PrizeColor == aCell.prizeColor)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
