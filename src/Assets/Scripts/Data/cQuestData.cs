/*
 * Tracks progress on eight quest cards, tiers 1 to 8. Each card's cells are persisted in
 * cMasterPrefs.Instance as an int bitmask, where bit n set means cell n is unlocked. A derived
 * state per card (locked 0, in progress 1, revealed 2) is cached in static fields that start at -1
 * and are filled lazily by GetCardStateInfo. Cards open in a chain: tier 1 is never locked, tiers
 * 2 to 4 each need the previous card revealed, tier 5 needs tier 2, and tiers 6 to 8 each need the
 * previous one. UnlockCell sets a bit, saves it and recomputes that card, and a card computed as
 * revealed triggers a recompute of the cards that depend on it. Tiers 1 to 4 are the first table's
 * cards and 5 to 8 the jungle table's.
 */
using UnityEngine;

public static class cQuestData
{
    #region Private Member Variables
    private const int TotalCellsPerCard = 12;
    /// <summary>
    /// Also returned for an invalid tier and as "no card in progress" from
    /// GetCurrentCardInProgressId.
    /// </summary>
    private const int CardDataNotLoaded = -1;

    private const int CardStateLocked = 0;
    private const int CardStateInProgress = 1;
    private const int CardStateRevealed = 2;

    /// <summary>
    /// These tier numbers are the tierId used throughout and also the index into
    /// gEconomy.questCardsList in GetReadyToUnlockCells.
    /// </summary>
    public const int cCard_Cannon = 1, cCard_Shield = 2, cCard_MegaDozer = 3, cCard_Tornado = 4;
    public const int cCard_Pigme = 5, cCard_Monkey = 6, cCard_Fence = 7, cCard_Spirt = 8;

    /// <summary>
    /// Set by GetCalculatedStateFromCardData whenever a card comes out revealed, and cleared only
    /// in CalculateCardState, which then recomputes the dependent cards.
    /// </summary>
    private static bool needToCalculateNextCardStateAsWell = false;

    /// <summary>
    /// Cached card states, -1 until the first GetCardStateInfo or CalculateCardState for that tier.
    /// </summary>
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

    /// <summary>
    /// ORs the cell's bit into the stored mask, writes the mask back to the matching cMasterPrefs
    /// property and then recomputes that card's state. For example, a mask of 5 (cells 0 and 2)
    /// with cellId 1 becomes 7. Unlocking an already unlocked cell leaves the mask as it was, and
    /// an unknown tierId writes nothing.
    /// </summary>
    public static void UnlockCell(int tierId, int cellId)
    {
        int modifiedCardData = 0;

        switch (tierId)
        {
            case (cCard_Cannon):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Cannon), cellId);
                    cMasterPrefs.Instance.QuestCardCannon = modifiedCardData;
                    break;
                }

            case (cCard_Shield):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Shield), cellId);
                    cMasterPrefs.Instance.QuestCardShield = modifiedCardData;
                    break;
                }

            case (cCard_MegaDozer):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_MegaDozer), cellId);
                    cMasterPrefs.Instance.QuestCardDozer = modifiedCardData;
                    break;
                }

            case (cCard_Tornado):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Tornado), cellId);
                    cMasterPrefs.Instance.QuestCardTornado = modifiedCardData;
                    break;
                }

            case (cCard_Pigme):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Pigme), cellId);
                    cMasterPrefs.Instance.QuestCardPigmy = modifiedCardData;
                    break;
                }

            case (cCard_Monkey):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Monkey), cellId);
                    cMasterPrefs.Instance.QuestCardAngryMonkey = modifiedCardData;
                    break;
                }

            case (cCard_Fence):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Fence), cellId);
                    cMasterPrefs.Instance.QuestCardFence = modifiedCardData;
                    break;
                }

            case (cCard_Spirt):
                {
                    modifiedCardData = GetIntWithBitSet(GetReqTierData(cCard_Spirt), cellId);
                    cMasterPrefs.Instance.QuestCardSpirit = modifiedCardData;
                    break;
                }
        }

        //recalculate quest state
        CalculateCardState(tierId);

    }

    /// <summary>
    /// Returns the stored cell mask for a tier. An invalid tier logs and returns -1, which IsBitSet
    /// reads as every cell unlocked, while GetNumberOfSetBits counts it as 0 because its loop only
    /// runs on positive values.
    /// </summary>
    private static int GetReqTierData(int tierId)
    {
        switch (tierId)
        {
            case (cCard_Cannon):
                return cMasterPrefs.Instance.QuestCardCannon;
            case (cCard_Shield):
                return cMasterPrefs.Instance.QuestCardShield;
            case (cCard_MegaDozer):
                return cMasterPrefs.Instance.QuestCardDozer;
            case (cCard_Tornado):
                return cMasterPrefs.Instance.QuestCardTornado;
            case (cCard_Pigme):
                return cMasterPrefs.Instance.QuestCardPigmy;
            case (cCard_Monkey):
                return cMasterPrefs.Instance.QuestCardAngryMonkey;
            case (cCard_Fence):
                return cMasterPrefs.Instance.QuestCardFence;
            case (cCard_Spirt):
                return cMasterPrefs.Instance.QuestCardSpirit;
            default:
                Debug.LogError("Error! tierId is invalid." + tierId);
                return CardDataNotLoaded;
        }
    }

    /// <summary>
    /// Recomputes one card's cached state, and, through the flag check at the end, the cards that
    /// open after it.
    /// </summary>
    public static void CalculateCardState(int tierId)
    {
        switch (tierId)
        {
            case (cCard_Cannon):
                {
                    questCardCannonState = CardStateInProgress;//This is because the first Quest Card is always at this state.

                    questCardCannonState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardCannon);

                    break;
                }
            case (cCard_Shield):
                {
                    questCardShieldState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Cannon))
                    {
                        // Only computed when the previous card is revealed. IsCardRevealed may
                        // itself compute that card's state lazily, which can set the cascade flag
                        // before this line runs.
                        questCardShieldState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardShield);
                    }
                    break;
                }
            case (cCard_MegaDozer):
                {
                    questCardDozerState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Shield))
                    {
                        questCardDozerState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardDozer);
                    }
                    break;
                }
            case (cCard_Tornado):
                {
                    questCardTornadoState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_MegaDozer))
                    {
                        questCardTornadoState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardTornado);
                    }
                    break;
                }
            // Tier 5, the first jungle card, depends on Shield (tier 2) and not on tier 4.
            case (cCard_Pigme):
                {
                    questCardPigmyState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Shield))
                    {
                        questCardPigmyState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardPigmy);
                    }
                    break;
                }
            case (cCard_Monkey):
                {
                    questCardAngryMonkeyState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Pigme))
                    {
                        questCardAngryMonkeyState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardAngryMonkey);
                    }
                    break;
                }
            case (cCard_Fence):
                {
                    questCardFenceState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Monkey))
                    {
                        questCardFenceState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardFence);
                    }
                    break;
                }
            case (cCard_Spirt):
                {
                    questCardSpiritState = CardStateLocked;//This is because the second Quest Card is always at this state when first card is not revealed.

                    //recalculate only if needed.
                    if (IsCardRevealed(cCard_Fence))
                    {
                        questCardSpiritState = GetCalculatedStateFromCardData(cMasterPrefs.Instance.QuestCardSpirit);
                    }
                    break;
                }
        }

        // Runs after any card is computed as revealed, including a card that was already revealed
        // before this call, so every recompute of a revealed card walks down its dependents.
        if (needToCalculateNextCardStateAsWell)
        {
            needToCalculateNextCardStateAsWell = false;

            // From tier 4 the next tier is 5, which is then checked against its own Shield
            // condition, not against tier 4.
            int nextTierId = tierId + 1;

            if (nextTierId <= 8)
            {
                CalculateCardState(nextTierId);
            }

            // Shield has two dependents, tier 3 and tier 5, so both are recomputed.
            if (tierId == cCard_Shield)
                CalculateCardState(cCard_Pigme);
        }
    }

    /// <summary>
    /// Counts revealed cards from tier 1 upward and stops at the first one not revealed. For
    /// example, tiers 1 and 2 revealed, tier 3 not, and tier 5 revealed gives 2.
    /// </summary>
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

    /// <summary>
    /// An invalid tier gives -1 from GetCardStateInfo, so this and IsCardInProgress both return
    /// false for it.
    /// </summary>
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

    /// <summary>
    /// The first call for a tier computes and caches its state. Later calls return the cached
    /// value, which changes only when CalculateCardState runs again, as UnlockCell does.
    /// </summary>
    public static int GetCardStateInfo(int tierId)
    {
        int savedData = 0;

        switch (tierId)
        {
            case (cCard_Cannon):
                {
                    if (questCardCannonState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardCannon;
                        CalculateCardState(cCard_Cannon);
                    }

                    return questCardCannonState;
                }
            case (cCard_Shield):
                {
                    if (questCardShieldState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardShield;
                        CalculateCardState(cCard_Shield);
                    }

                    return questCardShieldState;
                }
            case (cCard_MegaDozer):
                {
                    if (questCardDozerState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardDozer;
                        CalculateCardState(cCard_MegaDozer);
                    }

                    return questCardDozerState;
                }
            case (cCard_Tornado):
                {
                    if (questCardTornadoState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardTornado;
                        CalculateCardState(cCard_Tornado);
                    }
                    return questCardTornadoState;
                }
            case (cCard_Pigme):
                {
                    if (questCardPigmyState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardPigmy;
                        CalculateCardState(cCard_Pigme);
                    }
                    return questCardPigmyState;
                }
            case (cCard_Monkey):
                {
                    if (questCardAngryMonkeyState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardAngryMonkey;
                        CalculateCardState(cCard_Monkey);
                    }
                    return questCardAngryMonkeyState;
                }
            case (cCard_Fence):
                {
                    if (questCardFenceState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardFence;
                        CalculateCardState(cCard_Fence);
                    }
                    return questCardFenceState;
                }
            case (cCard_Spirt):
                {
                    if (questCardSpiritState == CardDataNotLoaded)
                    {
                        savedData = cMasterPrefs.Instance.QuestCardSpirit;
                        CalculateCardState(cCard_Spirt);
                    }

                    return questCardSpiritState;
                }
            default:
                {
                    return CardDataNotLoaded;
                }
                
        }
    }

    /// <summary>
    /// Returns the lowest in-progress tier for the table, or -1 if there is none. A table id other
    /// than the two known ones leaves both bounds at 0, so only tier 0 is checked, which is never
    /// in progress, and -1 comes back.
    /// </summary>
    public static int GetCurrentCardInProgressId(int tableId)
    {
        int initialId = 0;
        int finalId = 0;

        if (tableId == (int)TableType.TT_First)
        {
            initialId = cCard_Cannon;
            finalId = cCard_Tornado;
        }
        else if (tableId == (int)TableType.TT_Jungle)
        {
            initialId = cCard_Pigme;
            finalId = cCard_Spirt;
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

    /// <summary>
    /// Uses the current table from cMasterPrefs and gives 0 when that table has no card in
    /// progress.
    /// </summary>
    public static int GetReadyToUnlockCellsCurrentQuest()
    {
        int currentId = cQuestData.GetCurrentCardInProgressId(cMasterPrefs.Instance.TableId);

        int readyToUnlockCells = (currentId == CardDataNotLoaded) ? 0 : GetReadyToUnlockCells(currentId);

        return readyToUnlockCells;
    }

    /// <summary>
    /// Counts the card's still-locked cells whose requirement the player meets right now, comparing
    /// the cell's quantity against a different resource per cell type. Cell types not named in the
    /// switch are never counted. Prize cells are checked on the current table, whatever table the
    /// card belongs to.
    /// </summary>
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
                        // For upgrade cells, the prizeId field holds the upgrade id and quantity
                        // holds the required level.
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

    /// <summary>
    /// All 12 bits set (mask 4095) gives revealed and raises the cascade flag; any fewer gives in
    /// progress. Locked is never returned from here.
    /// </summary>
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

    /// <summary>
    /// cellId is the bit index, 0 to 11 on a card.
    /// </summary>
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
        // Shift binds tighter than OR, so this is cardData | (1 << cellId).
        return cardData | 1 << cellId;
    }

    private static bool IsBitSet(int cardData, int cellId)
    {
        return !((cardData & (1 << cellId)) == 0);
    }

    /// <summary>
    /// Counts set bits by shifting right until nothing is left; for example, 9 (binary 1001) gives
    /// 2. The loop only runs while the value is positive, so 0 and any negative value give 0.
    /// </summary>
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
