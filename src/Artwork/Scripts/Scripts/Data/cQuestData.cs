using UnityEngine;

public static class cQuestData
{
    #region Private Member Variables
    private const int TotalCellsPerCard = 12;
    private const int CardDataNotLoaded = -1;

    private const int CardStateLocked = 0;
    private const int CardStateInProgress = 1;
    private const int CardStateRevealed = 2;

    public const int cCard_Cannon = 1, cCard_Shield = 2, cCard_MegaDozer = 3, cCard_Tornado = 4;
    public const int cCard_Pigme = 5, cCard_Monkey = 6, cCard_Fence = 7, cCard_Spirt = 8;

    private static bool needToCalculateNextCardStateAsWell = false;

    private static int questCardCannonState = CardDataNotLoaded;
    private static int questCardShieldState = CardDataNotLoaded;
    private static int questCardDozerState = CardDataNotLoaded;
    private static int questCardTornadoState = CardDataNotLoaded;
    private static int questCardPigmyState = CardDataNotLoaded;
    private static int questCardAngryMonkeyState = CardDataNotLoaded;
    private static int questCardFenceState = CardDataNotLoaded;
    private static int questCardSpiritState = CardDataNotLoaded;

    #endregion

    #region Public Methods

    public static void UnlockCell(int tierId, int cellId)
    {
        int modifiedCardData = 0;

        switch (tierId)
        {
            case (1):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(1), cellId);
                    cMasterPrefs.Instance.QuestCardCannon = modifiedCardData;
                    break;
                }

            case (2):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(2), cellId);
                    cMasterPrefs.Instance.QuestCardShield = modifiedCardData;
                    break;
                }

            case (3):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(3), cellId);
                    cMasterPrefs.Instance.QuestCardDozer = modifiedCardData;
                    break;
                }

            case (4):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(4), cellId);
                    cMasterPrefs.Instance.QuestCardTornado = modifiedCardData;
                    break;
                }

            case (5):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(5), cellId);
                    cMasterPrefs.Instance.QuestCardPigmy = modifiedCardData;
                    break;
                }

            case (6):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(6), cellId);
                    cMasterPrefs.Instance.QuestCardAngryMonkey = modifiedCardData;
                    break;
                }

            case (7):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(7), cellId);
                    cMasterPrefs.Instance.QuestCardFence = modifiedCardData;
                    break;
                }

            case (8):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(8), cellId);
                    cMasterPrefs.Instance.QuestCardSpirit = modifiedCardData;
                    break;
                }
        }

        //recalculate quest state
        CalculateCardState(tierId);

    }

    private static int GetReqTierData(int tierId)
    {
        switch (tierId)
        {
            case (1):
                return cMasterPrefs.Instance.QuestCardCannon;
            case (2):
                return cMasterPrefs.Instance.QuestCardShield;
            case (3):
                return cMasterPrefs.Instance.QuestCardDozer;
            case (4):
                return cMasterPrefs.Instance.QuestCardTornado;
            case (5):
                return cMasterPrefs.Instance.QuestCardPigmy;
            case (6):
                return cMasterPrefs.Instance.QuestCardAngryMonkey;
            case (7):
                return cMasterPrefs.Instance.QuestCardFence;
            case (8):
                return cMasterPrefs.Instance.QuestCardSpirit;
            default:
                Debug.LogError("Error! tierId is invalid." + tierId);
                return CardDataNotLoaded;
        }
    }

    public static void CalculateCardState(int tierId)
    {
        switch (tierId)
        {
            case (1):
                {
                    questCardCannonState = CardStateInProgress;//This is because the first Quest Card is always at this state.

                    questCardCannonState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardCannon);

                    break;
                }
            case (2):
                {
                    questCardShieldState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(1))
                    {
                        questCardShieldState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardShield);
                    }
                    break;
                }
            case (3):
                {
                    questCardDozerState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(2))
                    {
                        questCardDozerState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardDozer);
                    }
                    break;
                }
            case (4):
                {
                    questCardTornadoState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(3))
                    {
                        questCardTornadoState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardTornado);
                    }
                    break;
                }
            case (5):
                {
                    questCardPigmyState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(2))
                    {
                        questCardPigmyState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardPigmy);
                    }
                    break;
                }
            case (6):
                {
                    questCardAngryMonkeyState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(5))
                    {
                        questCardAngryMonkeyState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardAngryMonkey);
                    }
                    break;
                }
            case (7):
                {
                    questCardFenceState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(6))
                    {
                        questCardFenceState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardFence);
                    }
                    break;
                }
            case (8):
                {
                    questCardSpiritState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(7))
                    {
                        questCardSpiritState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardSpirit);
                    }
                    break;
                }
        }

        if (needToCalculateNextCardStateAsWell)
        {
            needToCalculateNextCardStateAsWell = false;

            int nextTierId = tierId + 1;

            if (nextTierId <= 8)
            {
                CalculateCardState(nextTierId);
            }

            if (tierId == 2)
                CalculateCardState(5);
        }
    }

    public static int GetUnlockedQuestCardsCount()
    {
        int counter = 0;
        for (int i = 1; i <= 8; i++)
        {
            if (IsCardRevealed(i))
            {
                counter++;
            }
            else
            {
                break;
            }
        }

        return counter;
    }

    public static bool IsCardRevealed(int tierId)
    {
        int cardState = GetCardStateInfo(tierId);

        return cardState == CardStateRevealed;
    }

    public static bool IsCardInProgress(int tierId)
    {
        int cardState = GetCardStateInfo(tierId);

        return cardState == CardStateInProgress;
    }

    public static int GetCardStateInfo(int tierId)
    {
        int savedData = 0;

        switch (tierId)
        {
            case (1):
                {
                    if (questCardCannonState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardCannon;
                        CalculateCardState(1);
                    }

                    return questCardCannonState;
                }
            case (2):
                {
                    if (questCardShieldState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardShield;
                        CalculateCardState(2);
                    }

                    return questCardShieldState;
                }
            case (3):
                {
                    if (questCardDozerState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardDozer;
                        CalculateCardState(3);
                    }

                    return questCardDozerState;
                }
            case (4):
                {
                    if (questCardTornadoState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardTornado;
                        CalculateCardState(4);
                    }
                    return questCardTornadoState;
                }
            case (5):
                {
                    if (questCardPigmyState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardPigmy;
                        CalculateCardState(5);
                    }
                    return questCardPigmyState;
                }
            case (6):
                {
                    if (questCardAngryMonkeyState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardAngryMonkey;
                        CalculateCardState(6);
                    }
                    return questCardAngryMonkeyState;
                }
            case (7):
                {
                    if (questCardFenceState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardFence;
                        CalculateCardState(7);
                    }
                    return questCardFenceState;
                }
            case (8):
                {
                    if (questCardSpiritState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardSpirit;
                        CalculateCardState(8);
                    }

                    return questCardSpiritState;
                }
            default:
                {
                    return CardDataNotLoaded;
                }
                
        }
    }

    public static int GetCurrentCardInProgressId(int tableId)
    {
        int initialId = 0;
        int finalId = 0;

        if (tableId == (int)TableType.TT_First)
        {
            initialId = 1;
            finalId = 4;
        }
        else if (tableId == (int)TableType.TT_Jungle)
        {
            initialId = 5;
            finalId = 8;
        }

        for (int i = initialId; i <= finalId; i++)
        {
            if (cQuestData.IsCardInProgress(i))
            {
                return i;
            }
        }

        return CardDataNotLoaded;
    }

    public static int GetReadyToUnlockCellsCurrentQuest()
    {
        int currentId = cQuestData.GetCurrentCardInProgressId(cMasterPrefs.Instance.TableId);

        int readyToUnlockCells = (currentId == CardDataNotLoaded) ? 0 : GetReadyToUnlockCells(currentId);

        return readyToUnlockCells;
    }

    public static int GetReadyToUnlockCells(int tier)
    {
        int readyToUnlockCells = 0;

        for (int i = 0; i < TotalCellsPerCard; i++)
        {
            mQuestCell aCell = gEconomy.questCardsList[tier].cellsList[i];
            bool alreadyUnlocked = cQuestData.IsCellUnLocked(tier, i);

            if (alreadyUnlocked)
            {
                continue;
            }

            CellType cellType = (CellType)aCell.type;//a cast from int to CellType

            switch (cellType)
            {
                case CellType.PalyerStat:
                    {
                        if (cData.HasEnoughBonusCoins(aCell.quantity))
                        {
                            readyToUnlockCells++;
                        }
                        break;
                    }
                case CellType.Diamond:
                    {
                        if (cData.HasEnoughPartyBucks(aCell.quantity))
                        {
                            readyToUnlockCells++;
                        }
                        break;
                    }
                case CellType.Prize:
                    {
                        if (cPrizeData.HasEnoughPrize(cMasterPrefs.Instance.TableId, aCell.prizeId, aCell.prizeColor, aCell.quantity))
                        {
                            readyToUnlockCells++;
                        }
                        break;
                    }
                case CellType.ChipUpgrade:
                    {
                        if (cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, aCell.prizeId) >= aCell.quantity)
                        {
                            readyToUnlockCells++;
                        }

                        break;
                    }
                case CellType.KarmaUpgrade:
                    {
                        if (cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, aCell.prizeId) >= aCell.quantity)
                        {
                            readyToUnlockCells++;
                        }

                        break;
                    }
                case CellType.SpecialUpgrade:
                    {
                        if (cUpgradesData.GetUpgradeLevel(UpgradeType.Special, aCell.prizeId) >= aCell.quantity)
                        {
                            readyToUnlockCells++;
                        }

                        break;
                    }
                case CellType.CoinScoreThreshold:
                    {
                        if (cMasterPrefs.Instance.CoinScore >= aCell.quantity)
                        {
                            readyToUnlockCells++;
                        }
                        break;
                    }
                case CellType.LockedDiamond:
                    {
                        if (cMasterPrefs.Instance.Diamonds >= aCell.quantity)
                        {
                            readyToUnlockCells++;
                        }

                        break;
                    }
            }
        }

        return readyToUnlockCells;
    }

    private static int GetCalculatedStateFromCardData(int cardData)
    {
        int unlockedCellsCount = GetNumberOfSetBits(cardData);

        if (unlockedCellsCount == TotalCellsPerCard)
        {
            needToCalculateNextCardStateAsWell = true;
            return CardStateRevealed;
        }

        return CardStateInProgress;
    }

    public static bool IsCellLocked(int tierId, int cellId)
    {
        return (!cQuestData.IsCellUnLocked(tierId, cellId));
    }

    public static bool IsCellUnLocked(int tierId, int cellId)
    {
        return IsBitSet(GetReqTierData(tierId), cellId);
    }

    public static int GetUnlockedCellsCount(int tierId)
    {
        return GetNumberOfSetBits(GetReqTierData(tierId));
    }
    #endregion


    #region Bit Operations

    private static int GetIntWithBitSet(int cardData, int cellId)
    {
        return cardData | 1 << cellId;
    }

    private static bool IsBitSet(int cardData, int cellId)
    {
        return !((cardData & (1 << cellId)) == 0);
    }

    private static int GetNumberOfSetBits(int number)
    {
        int counter = 0;
        while (number > 0)
        {
            if ((number & 1) == 1)
                counter += 1;

            number >>= 1;
        }

        return counter;
    }
    #endregion
}
