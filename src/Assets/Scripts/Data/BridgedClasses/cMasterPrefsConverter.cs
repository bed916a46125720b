/*
 * Converts player progress held in the older gPlayer structures (data, dataExt, storedPrizes) into
 * the newer model types. The results are table item states, per-table prize sets, upgrade states
 * keyed by id, a bitmask per quest card, a zeroed achievement map and notification info. Each
 * public method reads the old data and builds a new collection; none of them writes back to
 * gPlayer. Upgrade conversions pair an old slot array (research start time, slot state) with a
 * separate switch that looks up the old level field for the same 1-based id, so the order of each
 * old array must match the id numbering in its switch. Invalid ids are logged through
 * Debug.LogError and give null or 0 instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class cMasterPrefsConverter
{

    /// <summary>
    /// Picks the old item list for the table and wraps each item in its own mTableItemState filled
    /// by Populate, keeping the original order; an empty old list gives an empty result, not null.
    /// </summary>
    public static List<mTableItemState> GetConvertedTableItems(int tableId)
    {
        List<mTableItem> oldItemsToConvert = null;

        switch (tableId)
        {
            case (int)TableType.TT_First:
                oldItemsToConvert = gPlayer.data.tableItems;
                break;
            case (int)TableType.TT_Jungle:
                oldItemsToConvert = gPlayer.dataExt.tableItems_Jungle;
                break;
            // An unknown tableId only logs here and leaves the list null, so the null check below
            // also returns null for it.
            default:
                Debug.LogError("Invalid tableId: " + tableId);
                break;
        }

        // Reached both for an unknown tableId and for a known table whose old list was never set.
        if (oldItemsToConvert == null)
        {
            Debug.LogError("No previous data was found for tableId: " + tableId);
            return null;
        }

        List<mTableItemState> newTableItemsToReturn = new List<mTableItemState>();

        foreach (mTableItem oldItem in oldItemsToConvert)
        {
            mTableItemState newTableItem = new mTableItemState();
            newTableItem.Populate(oldItem);
            newTableItemsToReturn.Add(newTableItem);
        }
        return newTableItemsToReturn;
    }

    /// <summary>
    /// Builds a dictionary keyed 1 to 10, one entry per stored prize field, which matches the walk
    /// over keys 1..Count in cPrizeData.GetAllPrizesCount.
    /// </summary>
    public static Dictionary<int, mPrizeSet> GetConvertedPrizes(int tableId)
    {
        Dictionary<int, mPrizeSet> tableNewPrizesDict = new Dictionary<int, mPrizeSet>();

        ConvertPrize(1, gPlayer.storedPrizes.prize1, tableId, tableNewPrizesDict);
        ConvertPrize(2, gPlayer.storedPrizes.prize2, tableId, tableNewPrizesDict);
        ConvertPrize(3, gPlayer.storedPrizes.prize3, tableId, tableNewPrizesDict);
        ConvertPrize(4, gPlayer.storedPrizes.prize4, tableId, tableNewPrizesDict);
        ConvertPrize(5, gPlayer.storedPrizes.prize5, tableId, tableNewPrizesDict);
        ConvertPrize(6, gPlayer.storedPrizes.prize6, tableId, tableNewPrizesDict);
        ConvertPrize(7, gPlayer.storedPrizes.prize7, tableId, tableNewPrizesDict);
        ConvertPrize(8, gPlayer.storedPrizes.prize8, tableId, tableNewPrizesDict);
        ConvertPrize(9, gPlayer.storedPrizes.prize9, tableId, tableNewPrizesDict);
        ConvertPrize(10, gPlayer.storedPrizes.prize10, tableId, tableNewPrizesDict);

        return tableNewPrizesDict;
    }

    /// <summary>
    /// The first index of the old array is the table and the second is the color column: 0 yellow,
    /// 1 blue, 2 red. These are the same color codes cPrizeData.GetCountForPrizeWithColor uses.
    /// Dictionary.Add throws on a repeated prizeId, so each id may be converted only once per
    /// dictionary, and a tableId outside the array's first dimension throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static void ConvertPrize(int prizeId, mPrizeStored[,] prize2D, int tableId, Dictionary<int, mPrizeSet> tablePrizesDict)
    {
        mPrizeSet newPrize = new mPrizeSet();
        newPrize.yellowCount = prize2D[tableId, 0].totalCount;
        newPrize.blueCount = prize2D[tableId, 1].totalCount;
        newPrize.redCount = prize2D[tableId, 2].totalCount;
        tablePrizesDict.Add(prizeId, newPrize);
    }

    /// <summary>
    /// Anything that is neither Chip nor Karma is converted as a special upgrade.
    /// </summary>
    public static Dictionary<int, mUpgradeState> GetConvertedUpgrades(UpgradeType upgradeType_)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            return GetConvertedCoinUpgrades();
        }
        else if (upgradeType_ == UpgradeType.Karma)
        {
            return GetConvertedKarmaUpgrades();
        }
        else
        {
            return GetConvertedSpecialUpgrades();
        }
    }

    /// <summary>
    /// Slot index i becomes id i + 1, and the level for that id comes from GetOldCoinLevelById. For
    /// example, coinUpgrades[0] becomes id 1 with the value of levelBonusCoin. An old array longer
    /// than ten entries yields ids that log an error and get level 0.
    /// </summary>
    private static Dictionary<int, mUpgradeState> GetConvertedCoinUpgrades()
    {
        Dictionary<int, mUpgradeState> coinUpgradesToReturn = new Dictionary<int, mUpgradeState>();

        int coinIdToConvert = 1;//starting from coinUpgrade, which is zero index'ed

        int totalCoinUpgradesCount = gPlayer.data.coinUpgrades.Length;

        for (int i = 0; i < totalCoinUpgradesCount; i++)
        {
            mUpgradeSlot coinToConvert = gPlayer.data.coinUpgrades[i];

            mUpgradeState newUpgradeState = new mUpgradeState();
            // Slot state is stored as its int value, and the research start time goes through
            // SetResearchTime instead of a direct field write.
            newUpgradeState.SetResearchTime(coinToConvert.researchStartTime);
            newUpgradeState.slotState = (int)coinToConvert.slotState;
            newUpgradeState.upgradelevel = GetOldCoinLevelById(coinIdToConvert);

            coinUpgradesToReturn.Add(coinIdToConvert, newUpgradeState);

            coinIdToConvert++;
        }

        return coinUpgradesToReturn;
    }

    /// <summary>
    /// Maps a 1-based coin id to the old level field; an id outside 1 to 10 logs and returns level
    /// 0.
    /// </summary>
    private static int GetOldCoinLevelById(int coinId)
    {
        switch (coinId)
        {
            case (1):
                return gPlayer.data.levelBonusCoin;
            case (2):
                return gPlayer.data.levelXPCoin;
            case (3):
                return gPlayer.data.levelMagnetCoin;
            case (4):
                return gPlayer.data.levelKarmaCoin;
            case (5):
                return gPlayer.data.levelCoinBlitz;
            case (6):
                return gPlayer.data.levelCometCoin;
            case (7):
                return gPlayer.data.levelSidePortalCoin;
            case (8):
                return gPlayer.data.levelPrizeCoin;
            case (9):
                return gPlayer.data.levelPremiumCoin;
            case (10):
                return gPlayer.data.levelJokerCoin;
            default:
                Debug.LogError("Invalid coinId passed to GetOldCoinLevelById() :" + coinId);
                return 0;
        }
    }

    /// <summary>
    /// Ids 1 to 4 come from gPlayer.data.karmaUpgrades[0..3], and ids 5 to 10 from
    /// gPlayer.dataExt.karmaUpgrades[0..5]. The counter runs across both loops, so dataExt slot 0
    /// becomes id 5. Both old arrays must hold at least these counts, or indexing throws.
    /// </summary>
    private static Dictionary<int, mUpgradeState> GetConvertedKarmaUpgrades()
    {
        Dictionary<int, mUpgradeState> karmaUpgradesToReturn = new Dictionary<int, mUpgradeState>();

        int karmaIdToConvert = 1;//starting from karmaUpgrade, which is zero index'ed
        int karmaCountForFirstTable = 4;
        int karmaCountForSecondTable = 6;

        for (int i = 0; i < karmaCountForFirstTable; i++)
        {
            ConvertKarmaUpgrade(karmaIdToConvert, gPlayer.data.karmaUpgrades[i], karmaUpgradesToReturn);
            karmaIdToConvert++;
        }

        for (int i = 0; i < karmaCountForSecondTable; i++)
        {
            ConvertKarmaUpgrade(karmaIdToConvert, gPlayer.dataExt.karmaUpgrades[i], karmaUpgradesToReturn);
            karmaIdToConvert++;
        }

        return karmaUpgradesToReturn;
    }

    /// <summary>
    /// Builds one upgrade state from an old slot and adds it under karmaId; a karmaId already in
    /// the dictionary makes Add throw.
    /// </summary>
    private static void ConvertKarmaUpgrade(int karmaId, mUpgradeSlot oldInfo, Dictionary<int, mUpgradeState> karmaUpgrades)
    {
        mUpgradeState newUpgradeState = new mUpgradeState();
        newUpgradeState.SetResearchTime(oldInfo.researchStartTime);
        newUpgradeState.slotState = (int)oldInfo.slotState;
        newUpgradeState.upgradelevel = GetOldKarmaLevelById(karmaId);

        karmaUpgrades.Add(karmaId, newUpgradeState);
    }

    /// <summary>
    /// Ids 1 to 4 read levels from gPlayer.data and ids 5 to 10 from gPlayer.dataExt, matching the
    /// split in GetConvertedKarmaUpgrades.
    /// </summary>
    private static int GetOldKarmaLevelById(int karmaId)
    {
        switch (karmaId)
        {
            case (1):
                return gPlayer.data.levelPowerupCoinCage;
            case (2):
                return gPlayer.data.levelPowerupCoinQuake;
            case (3):
                return gPlayer.data.levelPowerupMegaDozer;
            case (4):
                return gPlayer.data.levelPowerupCoinCannon;
            case (5):
                return gPlayer.dataExt.levelPowerupTornado;
            case (6):
                return gPlayer.dataExt.levelPowerupFence;
            case (7):
                return gPlayer.dataExt.levelPowerupMonkeyDrum;
            case (8):
                return gPlayer.dataExt.levelPowerupAngryMonkey;
            case (9):
                return gPlayer.dataExt.levelPowerupPigme;
            case (10):
                return gPlayer.dataExt.levelPowerupSpirt;
            default:
                Debug.LogError("Invalid karmaId passed to GetOldKarmaLevelById() :" + karmaId);
                return 0;
        }
    }

    /// <summary>
    /// Special ids are i + 1, but only ids 1 to 4 have a level mapping, so any further slot logs
    /// and gets level 0.
    /// </summary>
    private static Dictionary<int, mUpgradeState> GetConvertedSpecialUpgrades()
    {
        Dictionary<int, mUpgradeState> specialUpgradesToReturn = new Dictionary<int, mUpgradeState>();

        int totalSpecialCount = gPlayer.data.specialUpgrades.Length;

        for (int i = 0; i < totalSpecialCount; i++)
        {
            mUpgradeSlot specialToConvert = gPlayer.data.specialUpgrades[i];
            int specialId = i + 1;

            mUpgradeState newUpgradeState = new mUpgradeState();
            newUpgradeState.SetResearchTime(specialToConvert.researchStartTime);
            newUpgradeState.slotState = (int)specialToConvert.slotState;
            newUpgradeState.upgradelevel = GetOldSpecialLevelById(specialId);

            specialUpgradesToReturn.Add(specialId, newUpgradeState);
        }

        return specialUpgradesToReturn;
    }

    private static int GetOldSpecialLevelById(int specialId)
    {
        switch (specialId)
        {
            case (1):
                return gPlayer.data.levelCoinRegenTime;
            case (2):
                return gPlayer.data.levelCoinRegenTotal;
            case (3):
                return gPlayer.data.levelPrizeLuck;
            case (4):
                return gPlayer.data.levelSpecialCoinLuck;
            default:
                Debug.LogError("Invalid specialId passed to GetOldSpecialLevelById() :" + specialId);
                return 0;
        }
    }

    /// <summary>
    /// Packs the first 12 cells of the old bool array into an int, setting bit i when cell i is
    /// true. For example, only cells 0 and 3 true gives 1 | 8 = 9. This is the same bit layout
    /// cQuestData reads. A tierId outside 1 to 8 logs and returns 0, meaning every cell is locked.
    /// </summary>
    public static int GetConvertedQuestCardState(int tierId)
    {
        if (tierId < 1 || tierId > 8)
        {
            Debug.LogError("Error! value is invalid." + tierId);
            return 0;
        }

        int actualArrayPosition = tierId - 1;//Because tierId is array's position + 1

        bool[] oldCardState = gPlayer.dataExt.questCardsExt[actualArrayPosition].cellsStateList;

        int convertedCardState = 0;
        int totalCellsPerCard = 12;

        for (int i = 0; i < totalCellsPerCard; i++)
        {
            if (oldCardState[i])
            {
                // Shift binds tighter than OR, so this is convertedCardState | (1 << i).
                convertedCardState = convertedCardState | 1 << i;
            }
        }

        return convertedCardState;
    }

    /// <summary>
    /// Does not read old data: returns 44 entries with keys 0 to 43, each set to 0.
    /// </summary>
    public static Dictionary<int, int> InitializeAchievements()
    {
        Dictionary<int, int> convertedAchievements = new Dictionary<int, int>();

        int totalAchievementsCount = 44;

        for (int i = 0; i < totalAchievementsCount; i++)
        {
            convertedAchievements.Add(i, 0);
        }

        return convertedAchievements;
    }

    /// <summary>
    /// Returns null when there is no old notification; otherwise a new mNotificationInfo filled by
    /// PopulateWithOldData.
    /// </summary>
    public static mNotificationInfo GetConvertedNotification()
    {
        if (gPlayer.dataExt.notificationInfo == null)
        {
            return null;
        }

        mNotificationInfo convertedNotification = new mNotificationInfo();
        convertedNotification.PopulateWithOldData(gPlayer.dataExt.notificationInfo);
        return convertedNotification;
    }
}
