/*
 * Restores the player's extended save data from Unity PlayerPrefs into public fields, reading
 * scalars with typed getters and arrays, lists, dates and the notification record with
 * XmlSerializer. Load falls back to a per-key default when a key is absent, and it also changes
 * globals: it loads gPlayer.storedPrizes, rebuilds gPlayer.data.xp from the stored level progress
 * and sets gSimulation.currentTier. While the jungle-table flag is unset, Load instead runs a
 * one-time branch that moves the older prize arrays and four-card quest state into the newer
 * structures. SetDefaultData resets the fields for a fresh player, and DeleteExtPrefs removes the
 * keys from disk.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using DebugUtility;
using UnityEngine;

public class mPlayerExt
{
#region STORE_PREF_KEYS
    /// <summary>
    /// Each key string is the name the value is saved under in PlayerPrefs. Renaming one orphans
    /// the value already on disk, because Load would find nothing under the new name and use its
    /// default.
    /// </summary>
    const string kExtPrefCoinScore = "kExtPrefCoinScore"; //to store coins of/on player personal table..
    const string kNotificationData = "NotificationData";
    const string kAppReviewed = "kAppReviewed"; //not removing it to avoid duplicate key colisiion (key = value for backward compatability)
    /// <summary>
    /// The stored name carries a trailing 1, so DeleteExtPrefs removes the key with that name and
    /// not one called kXPUpdate.
    /// </summary>
    const string kXPUpdate = "kXPUpdate1"; //not removing it to avoid duplicate key colisiion (key = value for backward compatability)
	const string kNewUserPrizeList = "kNewUserPrizeList"; //not removing it to avoid duplicate key colisiion (key = value for backward compatability)
    const string kCoinScore = "kCoinScore";
    const string kInstantKarma = "kInstantKarmaCount";
    const string kBonusCoins = "kBonusCoins";
    const string kQuestCardsState = "kQuestCardsState";//not removing it to avoid duplicate key colisiion (key = value for backward compatability)
    const string kQuestCardsStateExt = "kQuestCardsStateExt";
    const string kMusicState = "kMusicState";
    const string kKarmaUpgrades = "kKarmaUpgrades"; //not removing it to avoid duplicate key colisiion (key = value for backward compatability)
    const string kLevelPowerupTornado = "kLevelPowerupTornado";
    const string kLevelPowerupSpirt = "kLevelPowerupSpirt";
    const string kLevelPowerupPigme = "kLevelPowerupPigme";
    const string kLevelPowerupMonkeyDrum = "kLevelPowerupMonkeyDrum";
    const string kLevelPowerupAngryMonkey = "kLevelPowerupAngryMonkey";
    const string kLevelPowerupFence = "kLevelPowerupFence";
    const string kAchievements = "kAchievements"; //not removing it to avoid duplicate key colisiion (key = value for backward compatability)
    const string kLoginDlgShown = "kLoginDlgShown";
    const string kLoginDlgCanceled = "kLoginDlgCanceled";
    const string kXPToNextLevel = "kXPToNextLevel";
    const string kXPProgress = "kXPProgress";
    const string kAppVersion = "kAppVersion";
    const string kFreeSpinWaitTimer = "kFreeSpinWaitTimer";
    const string kAjustChipsLevel = "kAjustChipsLevel";
    const string kGetPoolList = "kGetPoolList";
    const string kIsPayingUser = "kIsPayingUser";
    const string kPaidUserEventSent = "kPaidUserEventSent";
    const string kFbRetriveDialogShown = "kFbRetriveDialogShown";
    const string kHallOfFameDialogShown = "kHallOfFameDialogShown";
    const string kJungleUnlockDialogShown = "kJungleUnlockDialogShown";
    const string kJungleLoadedFirstTime = "kJungleLoadedFirstTime";
    const string kCurrentTier = "kCurrentTier";
    const string kSetPrizeBar = "kSetPrizeBar";
    const string kIsUpdatedToJungleTable = "kIsUpdatedToJungleTable";
    const string kLastSpawnedPrizeId = "kLastSpawnedPrizeId";
    const string kTimeToAwardSpin = "kTimeToAwardSpin";
    const string KMaxLevelChipCount = "KMaxLevelChipCount";
    const string KTotalPrizesForOceanTable = "KTotalPrizesForOceanTable";
  //anlaytics parameters
    const string kAnalyticsBucketStart = "kAnalyticsBucketStart";
    const string kAnalyticsBucketCap = "kAnalyticsBucketCap";
    const string kAnalyticsLastTimeStamp = "kAnalyticsLastTimeStamp";
    const string kAnalyticsSessionCount = "kAnalyticsSessionCount";
    const string kAnalyticsBankedCoins = "kAnalyticsBankedCoins";
    const string kAnalyticsDroppedPrizes = "kAnalyticsDroppedPrizes";
    const string kAnalyticsTapJoyCoins = "kAnalyticsTapJoyCoins";
    const string kAnalyticsAdColonyCoins = "kAnalyticsAdColonyCoins";
    const string kAnalyticsAdColonyBucks = "kAnalyticsAdColonyBucks";
    const string kAnalyticsAdColonyTokens = "kAnalyticsAdColonyTokens";
    const string kAnalyticsFlurryCoins = "kAnalyticsFlurryCoins";
    const string kAnalyticsPrizeSellCoins = "kAnalyticsPrizeSellCoins";
    const string kAnalyticsPrizeSellBucks = "kAnalyticsPrizeSellBucks";
    const string kAnalyticsQuestTimer = "kAnalyticsQuestTimer";
    const string kAnalyticsQuestInProgress = "kAnalyticsQuestInProgress";
    const string kAnalyticsOldQuestInProgress = "kAnalyticsOldQuestInProgress";

    const string kSpawnPool = "kSpawnPool";
    const string kVodoSpawnPool = "kVodoSpawnPool";
    const string kNotNeededPool = "kNotNeededPool";
    const string kRecentPrizes = "kRecentPrizes";
    const string kVodoRecentPrizes = "kVodoRecentPrizes";

    const string kTableItems_Jungle = "kTableItems_Jungle";

	const string kUserId = "kUserId";
    const string kTableId = "kTableId";

    const string kPrizeDroperCoins = "kPrizeDroperCoins"; // new personal table reward
#endregion

#region CONSTANTS
    public const int numberOfTables = 2;
    public const string kStringNotFound = "";
    const int kIntNotFound = 0;
    const float kFloatNotFound = 0f;
    const double kDoubleNotFound = 0d;
    const bool kBoolNotFound = false;
    public const string kMusicStateNotFound = "true";
    /// <summary>
    /// A missing table id reads as 0, and mPlayerExt2 uses this value as an index into its
    /// per-table arrays.
    /// </summary>
    public const int kTableIdNotFound = 0;
#endregion

#region FIELDS
    public float spawnCometCoin = 0f;
    public float loginDailogShownTime = 0f;
    public int loginDailogCanceled = 0;
    public int bonusCoins = 0;//kBonusCoins
    public cNotifications.NotificationInfo notificationInfo;
    public bool setPrizeBar = true;
    public bool isUpdatedToJungleTable = false;

    public int coinScore = 0; // local coin score that will be sent on sim gift... tempororary value..
     public List<mPoolPrize> spawnPool = new List<mPoolPrize>();
    public List<mPoolPrize> vodooSpawnPool = new List<mPoolPrize>();  //for curse buget classic tornado etc
    public List<mPoolPrize> notNeededPool = new List<mPoolPrize>();
    public List<mPoolPrize> recentPrizes = new List<mPoolPrize>();
    public List<mPoolPrize> vodoRecentPrizes = new List<mPoolPrize>();
    public List<mTableItem> tableItems_Jungle = new List<mTableItem>();

    public string musicState = kMusicStateNotFound;
    public string appReviewed = string.Empty;
    public int instantKarmaCount = 0;
    /// <summary>
    /// -1 holds only until Load or SetDefaultData runs; when the key is missing, Load stores 0
    /// instead.
    /// </summary>
    public int XPToNextLevel = -1;
    public float XPProgress = -1f;
    
    /// <summary>
    /// The sizes 64 and 100 must match the loops in InitializeQuestCard, InitializeKarmaUpgrades
    /// and InitializeAchievements, which write indexes 0-63 and 0-99.
    /// </summary>
    public mQuestCardState[] questCards = new mQuestCardState[4];
    public mQuestCardState[] questCardsExt = new mQuestCardState[64];
    public mUpgradeSlot[] karmaUpgrades = new mUpgradeSlot[100];
    public int levelPowerupTornado = 1;
    public int levelPowerupSpirt = 1;
    public int levelPowerupPigme = 1;
    public int levelPowerupMonkeyDrum = 1;
    public int levelPowerupAngryMonkey = 1;
    public int levelPowerupFence = 1;
    public int[] achievements = new int[100];

    public bool adjustChipsLevel = true;
	public bool getPoolList = true;

    public double freeSpinWaitTimer = 0d;
    public int lastSpawnedPrizeId = 1; //to randomly choosed new prize all the time..for vodoo...
    /// <summary>
    /// Load replaces this with the stored time or with kDateTimeNotFound.
    /// </summary>
    public DateTime timeToAwardSpin = System.DateTime.Now;

	public string userId = string.Empty;
    public int tableId;

    public bool isPayingUser = false;
    public bool paidUserEventSent = false;
    public bool fbRetriveDialogShown = false;
    public bool hallOfFameDialogShown = false;
    public bool jungleUnlockDialogShown = false;

    public int maxLevelChipCount = 0;
    public int totalPrizesForOceanTable = 0;

//Analytics related data
    public int analyticsBucketStart = -1;
    public int analyticsBucketCap = 10; //to avoid crash
    public double analyticsLastTimeStamp = 0d;
    public int analyticsSessionCount = 0;
    public int analyticsBankedCoins = 0;
    public int analyticsDroppedPrizes = 0;
    public int analyticsTapJoyCoins = 0;
    public int analyticsAdColonyCoins = 0;
    public int analyticsAdColonyBucks = 0;
    public int analyticsAdColonyTokens = 0;
    public int analyticsFlurryCoins = 0;
    public int analyticsPrizeSellCoins = 0;
    public int analyticsPrizeSellBucks = 0;
    public double analyticsQuestTimer = 0d;
    /// <summary>
    /// Load overwrites this with the stored version, or with an empty string when nothing is
    /// stored, so the release version survives only until Load runs.
    /// </summary>
    public string appVersion = gSimulation.releaseVersion;
    public string analyticsQuestInProgress = "false";
    public string analyticsOldQuestInProgress = string.Empty;
    public int prizeDropperCoins = 0;   //prize dropper(personal table reward)..

    /// <summary>
    /// Set once when the instance is built, so a missing kTimeToAwardSpin key yields the
    /// construction time, not the time Load runs.
    /// </summary>
    private DateTime kDateTimeNotFound = System.DateTime.Now;
    /// <summary>
    /// LoadBool compares stored text to this with a case-sensitive ordinal Equals, and only this
    /// exact text reads as true.
    /// </summary>
    public string kStringTrue = "true";
    public string kStringFalse = "false";
    #endregion

    #region CONSTRUCTORS
    public mPlayerExt() {}
    #endregion
    public static string kStoredPrizes = "kStoredPrizes";

    #region PUBLIC_METHODS
    /// <summary>
    /// Returns true on both return paths. A malformed XML or numeric value throws out of Load
    /// partway through, leaving earlier fields updated and later ones at their previous values.
    /// </summary>
    public bool Load()
    {
        // Stored prizes load first so that the migration branch further down can overwrite row 0
        // of gPlayer.storedPrizes from the legacy arrays afterwards.
        LoadStoredPrizes();
        XPProgress = LoadFloat(kXPProgress, kFloatNotFound);
        // XP is rebuilt only below level 999. That block reads gEconomy.levels at level+1, so the
        // table must hold an entry for the next level.
        if (gPlayer.data.level < 999)
        {
            XPToNextLevel = LoadInt(kXPToNextLevel, kIntNotFound);
            float lPrevLevelXp;
            float lNextLevelXp;
            float lFinalValueToSet = 0.0f;
            // A stored 0 or a missing key means there is no progress record, so the bar is placed
            // at 95% of the way through the current level.
            if(XPToNextLevel == 0){
                DebugUtility.Debug.Log("Existing player and pref xptonextlevel not found.......");
                lFinalValueToSet = 0.95f;
            }else if(XPToNextLevel != gEconomy.levels[gPlayer.data.level+1].exp){ //Case stands if xp is stored in between levels..else user wins the game..xptonextlevel and xp should be 0
                lFinalValueToSet = XPProgress;
            }

            // lFinalValueToSet stays 0 when the stored target equals the next level's requirement,
            // and xp is then left as it is. Otherwise xp is interpolated, e.g. level exp 100, next
            // 300 and fraction 0.5 give 200*0.5+100 = 200, and 0.95 gives 290.
            if(lFinalValueToSet != 0.0f){
                lPrevLevelXp = gEconomy.levels[gPlayer.data.level].exp;
                lNextLevelXp = gEconomy.levels[gPlayer.data.level + 1].exp;
                float lXpLeft = lNextLevelXp - lPrevLevelXp;
                // The int cast truncates, so 290.9 becomes 290.
                gPlayer.data.xp = (int)((lXpLeft * lFinalValueToSet) + lPrevLevelXp);
            }

        }

        string lActiveList_XmlData = string.Empty;
        // grab the serialized string and restore the object
        lActiveList_XmlData = LoadString(kNotificationData, string.Empty);
        // Each XML block below is skipped when its key is absent; XmlSerializer throws on text
        // that does not match the expected type.
        if (lActiveList_XmlData != string.Empty)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(cNotifications.NotificationInfo));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
            notificationInfo = (cNotifications.NotificationInfo)lSerializer.Deserialize(lStringReader);
        }

        lActiveList_XmlData = LoadString(kKarmaUpgrades, string.Empty);
        if (lActiveList_XmlData != string.Empty)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(mUpgradeSlot[]));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
            karmaUpgrades = (mUpgradeSlot[])lSerializer.Deserialize(lStringReader);
        }
        else
        {
            // With no stored upgrades, the slots of the current 100-entry array are reset in
            // place.
            InitializeKarmaUpgrades();
        }

        lActiveList_XmlData = LoadString(kAchievements, string.Empty);
        if (lActiveList_XmlData != string.Empty)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(int[]));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
            achievements = (int[])lSerializer.Deserialize(lStringReader);
        }
        else
        {
            InitializeAchievements();
        }

        // This block has no else branch: with no stored items, the list keeps whatever the field
        // already holds, which is the empty initializer list on a fresh instance.
        lActiveList_XmlData = LoadString(kTableItems_Jungle, string.Empty);
        if (lActiveList_XmlData != string.Empty)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(List<mTableItem>));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
            tableItems_Jungle = (List<mTableItem>)lSerializer.Deserialize(lStringReader);
        }
        

        musicState = LoadString(kMusicState, kMusicStateNotFound);
        appReviewed = LoadString(kAppReviewed, string.Empty);
        tableId = LoadInt(kTableId, kTableIdNotFound);
        coinScore = LoadInt(kCoinScore, kIntNotFound);
        prizeDropperCoins = LoadInt(kPrizeDroperCoins, kIntNotFound);
        instantKarmaCount = LoadInt(kInstantKarma, kIntNotFound);
		// Read again unconditionally, so the field holds the stored value even when the level-999
		// block above was skipped.
		XPToNextLevel = LoadInt(kXPToNextLevel, kIntNotFound);
        bonusCoins = LoadInt(kBonusCoins, kIntNotFound);

        totalPrizesForOceanTable = LoadInt(KTotalPrizesForOceanTable, kIntNotFound);

        // When these keys are missing, both start and cap become -1, which replaces the
        // initializer's cap of 10.
        analyticsBucketStart = LoadInt(kAnalyticsBucketStart, -1);
        analyticsBucketCap = LoadInt(kAnalyticsBucketCap, -1);
        analyticsSessionCount = LoadInt(kAnalyticsSessionCount, kIntNotFound);
        analyticsBankedCoins = LoadInt(kAnalyticsBankedCoins, kIntNotFound);
        analyticsDroppedPrizes = LoadInt(kAnalyticsDroppedPrizes, kIntNotFound);
        analyticsTapJoyCoins = LoadInt(kAnalyticsTapJoyCoins, kIntNotFound);
        analyticsAdColonyCoins = LoadInt(kAnalyticsAdColonyCoins, kIntNotFound);
        analyticsAdColonyBucks = LoadInt(kAnalyticsAdColonyBucks, kIntNotFound);
        analyticsAdColonyTokens = LoadInt(kAnalyticsAdColonyTokens, kIntNotFound);
        analyticsFlurryCoins = LoadInt(kAnalyticsFlurryCoins, kIntNotFound);
        analyticsPrizeSellCoins = LoadInt(kAnalyticsPrizeSellCoins, kIntNotFound);
        analyticsPrizeSellBucks = LoadInt(kAnalyticsPrizeSellBucks, kIntNotFound);
        // LoadDouble yields 0 for a missing key.
        analyticsQuestTimer = LoadDouble(kAnalyticsQuestTimer, kDoubleNotFound);
        analyticsLastTimeStamp = LoadDouble(kAnalyticsLastTimeStamp, kDoubleNotFound);
        analyticsQuestInProgress = LoadString(kAnalyticsQuestInProgress, string.Empty);
        analyticsOldQuestInProgress = LoadString(kAnalyticsOldQuestInProgress, string.Empty);

        // Power-up levels start at 1 when nothing is stored.
        levelPowerupTornado = LoadInt(kLevelPowerupTornado, 1);
        levelPowerupSpirt = LoadInt(kLevelPowerupSpirt, 1);
        levelPowerupPigme = LoadInt(kLevelPowerupPigme, 1);
        levelPowerupFence = LoadInt(kLevelPowerupFence, 1);
        levelPowerupMonkeyDrum = LoadInt(kLevelPowerupMonkeyDrum, 1);
        levelPowerupAngryMonkey = LoadInt(kLevelPowerupAngryMonkey, 1);

        // Subtracts 90000 from the converted current UTC time; if the value is in seconds, that is
        // 25 hours earlier.
        float lOverADayAgo = (float)(cNotifications.ConvertToUnixTimestamp(DateTime.UtcNow) - 90000d);
        // The computed time is used only when no value was stored.
        loginDailogShownTime = LoadFloat(kLoginDlgShown, lOverADayAgo);
        loginDailogCanceled = LoadInt(kLoginDlgCanceled, kIntNotFound);
		userId = LoadString(kUserId, string.Empty);

        timeToAwardSpin = LoadDateTime(kTimeToAwardSpin, kDateTimeNotFound);
        appVersion = LoadString(kAppVersion, string.Empty);
        freeSpinWaitTimer = LoadDouble(kFreeSpinWaitTimer, kDoubleNotFound);
        // adjustChipsLevel and setPrizeBar default to true when missing, and the other flags here
        // default to false.
        adjustChipsLevel = LoadBool(kAjustChipsLevel, true);
        isPayingUser = LoadBool(kIsPayingUser, kBoolNotFound);
        paidUserEventSent = LoadBool(kPaidUserEventSent, kBoolNotFound);
        fbRetriveDialogShown = LoadBool(kFbRetriveDialogShown, kBoolNotFound);
        hallOfFameDialogShown = LoadBool(kHallOfFameDialogShown, kBoolNotFound);
        jungleUnlockDialogShown = LoadBool(kJungleUnlockDialogShown, kBoolNotFound);
        setPrizeBar = LoadBool(kSetPrizeBar, true);
        isUpdatedToJungleTable = LoadBool(kIsUpdatedToJungleTable, kBoolNotFound);
        // Writes a global, not a field, and a missing key sets tier 1.
        gSimulation.currentTier = LoadInt(kCurrentTier, 1);

        // Runs only while the jungle-table flag read just above is false, and it returns before
        // the newer quest key is read.
        if (!isUpdatedToJungleTable)
        {
            // Copies the legacy per-player prize arrays into row 0 of gPlayer.storedPrizes, over
            // what LoadStoredPrizes loaded.
            CopyPreviouslyStoredPrizes();

            // All 64 cards are built first, so the legacy loop only has to overwrite indexes 0-3,
            // and cards 4-63 keep their locked defaults.
            InitializeQuestCard();
            lActiveList_XmlData = LoadString(kQuestCardsState, string.Empty);
            // The deserialized array replaces this one. The loop then reads 4 cards of 12 cells
            // each, so a shorter stored array throws IndexOutOfRangeException.
            mQuestCardState[] lStateArr = new mQuestCardState[4]; 
            if (lActiveList_XmlData != string.Empty)
            {
                XmlSerializer lSerializer = new XmlSerializer(typeof(mQuestCardState[]));
                System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
                lStateArr = (mQuestCardState[])lSerializer.Deserialize(lStringReader);

                for (int lIndex = 0; lIndex < 4; lIndex++)
                {
                    questCardsExt[lIndex].Id = lStateArr[lIndex].Id;
                    questCardsExt[lIndex].cardLockState = lStateArr[lIndex].cardLockState;
                    questCardsExt[lIndex].cardRevealState = lStateArr[lIndex].cardRevealState;
                    for (int lInner = 0; lInner < 12; lInner++)
                    {
                        questCardsExt[lIndex].cellsStateList[lInner] = lStateArr[lIndex].cellsStateList[lInner];
                    }
                }
            }
            // Set in memory only, because this method writes nothing to PlayerPrefs.
            isUpdatedToJungleTable = true;
            return true;
        }

        // Newer layout: the deserialized array replaces the 64-slot one, so its length is whatever
        // was saved, and a missing key rebuilds 64 default cards.
        lActiveList_XmlData = LoadString(kQuestCardsStateExt, string.Empty);
        if (lActiveList_XmlData != string.Empty)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(mQuestCardState[]));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);
            questCardsExt = (mQuestCardState[])lSerializer.Deserialize(lStringReader);
        }
        else
        {
            InitializeQuestCard();
        }
        return true;
    }

    /// <summary>
    /// Writes empty strings instead of deleting, so the three pool keys stay present with no
    /// content. The recent-prize keys and the in-memory lists are left unchanged.
    /// </summary>
    public void ClearJunkPoolPrefsOnDisk()  //when table gets reset as player tiers up
    {
        string lSpawnPoolEmpty = string.Empty;
        PlayerPrefs.SetString(kSpawnPool, lSpawnPoolEmpty);
        PlayerPrefs.SetString(kVodoSpawnPool, lSpawnPoolEmpty);
        PlayerPrefs.SetString(kNotNeededPool, lSpawnPoolEmpty);
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Replaces every entry of questCardsExt with a new card whose Id equals its index and whose 12
    /// cells are all false.
    /// </summary>
    private void InitializeQuestCard()
    {
        for (int lCount = 0; lCount < 64; lCount++)
        {
            mQuestCardState lQuestCardState = new mQuestCardState();
            lQuestCardState.Id = lCount;
            // Only card 0 starts unlocked, and cards 1-63 start locked.
            if (lCount == 0)
            {
                lQuestCardState.cardLockState = false;
            }
            else
            {
                lQuestCardState.cardLockState = true;
            }
            lQuestCardState.cellsStateList = new bool[12];
            for (int lCellCount = 0; lCellCount < 12; lCellCount++)
            {
                lQuestCardState.cellsStateList[lCellCount] = false;
            }
            questCardsExt[lCount] = lQuestCardState;
        }
    }

    /// <summary>
    /// Resets slots 0-99 of the current karmaUpgrades array to none and stamps the local current
    /// time as the research start.
    /// </summary>
    private void InitializeKarmaUpgrades()
    {
        for (int lCount = 0; lCount < 100; lCount++)
        {
            karmaUpgrades[lCount].slotState = SlotState.none;
            karmaUpgrades[lCount].researchStartTime = System.DateTime.Now;
        }
    }

    /// <summary>
    /// Writes 0 into indexes 0-99, so the array must hold at least 100 entries.
    /// </summary>
    private void InitializeAchievements()
    {
        for (int lCount = 0; lCount < 100; lCount++)
        {
            achievements[lCount] = 0;
        }
    }

    // Load Prefs Data Rountine
    private int LoadInt(string key, int kIntNotFound)
    {
        // The parameter hides the class constant with the same name, so the caller's argument is
        // what PlayerPrefs returns for a missing key.
        return PlayerPrefs.GetInt(key, kIntNotFound);
    }

    private string LoadString(string key, string kStringNotFound)
    {
        return PlayerPrefs.GetString(key, kStringNotFound);
    }

    private float LoadFloat(string key, float kFloatNotFound)
    {
        return PlayerPrefs.GetFloat(key, kFloatNotFound);
    }

    private double LoadDouble(string key, double kDoubleNotFound)
    {
        // Doubles are kept as strings because PlayerPrefs has no double getter, and a missing or
        // empty value yields 0.
        string lValue = PlayerPrefs.GetString(key, string.Empty);
        if (lValue.Equals(string.Empty))
        {
            return 0;
        }
		return System.Convert.ToDouble(lValue);		
    }

    private bool LoadBool(string key, bool kBoolNotFound)
    {
        // Booleans are kept as text, and an empty or missing value returns the caller's default.
        string lValue = PlayerPrefs.GetString(key, string.Empty);
      
        if(lValue.Equals(string.Empty))
        {
            return kBoolNotFound;
        }

        // Any other text reads as false, e.g. "True" or "1".
        if (lValue.Equals(kStringTrue))
        {
            return true;
        }
        return false;
    }

    private DateTime LoadDateTime(string key, DateTime kDateTimeNotFound)
    {
        string lValue = PlayerPrefs.GetString(key, string.Empty);
        DateTime lDateTime = new DateTime();

        if (lValue.Equals(string.Empty))
        {
            return kDateTimeNotFound;
        }
        // The stored text must be an XML-serialized DateTime.
        XmlSerializer lSerializer = new XmlSerializer(typeof(DateTime));
        System.IO.StringReader lStringReader = new System.IO.StringReader(lValue);
        lDateTime = (DateTime)lSerializer.Deserialize(lStringReader);

        return lDateTime;
    }

    private void LoadStoredPrizes()
    {
        // Hands off to gPlayer.storedPrizes, which must already exist.
        gPlayer.storedPrizes.LoadPrizeData();
    }

    /// <summary>
    /// Writes straight into gPlayer.storedPrizes; the loop never touches the mStoredPrizes it
    /// creates and returns.
    /// </summary>
    private mStoredPrizes CopyPreviouslyStoredPrizes()
    {
        DebugUtility.Debug.Log("*********** Get Previously Stored Prizes");
        mStoredPrizes lStoredPrize = new mStoredPrizes();
        // i runs over the three entries of each of the ten legacy arrays, e.g.
        // gPlayer.data.prize1[2] goes to storedPrizes.prize1[0, 2].
        for (int i = 0; i < 3; i++)
        {
            gPlayer.storedPrizes.prize1[0, i] = gPlayer.data.prize1[i];
            gPlayer.storedPrizes.prize2[0, i] = gPlayer.data.prize2[i];
            gPlayer.storedPrizes.prize3[0, i] = gPlayer.data.prize3[i];
            gPlayer.storedPrizes.prize4[0, i] = gPlayer.data.prize4[i];
            gPlayer.storedPrizes.prize5[0, i] = gPlayer.data.prize5[i];
            gPlayer.storedPrizes.prize6[0, i] = gPlayer.data.prize6[i];
            gPlayer.storedPrizes.prize7[0, i] = gPlayer.data.prize7[i];
            gPlayer.storedPrizes.prize8[0, i] = gPlayer.data.prize8[i];
            gPlayer.storedPrizes.prize9[0, i] = gPlayer.data.prize9[i];
            gPlayer.storedPrizes.prize10[0, i] = gPlayer.data.prize10[i];
            
        }
        return lStoredPrize;
    }

    /// <summary>
    /// Resets the in-memory fields for a new player without touching PlayerPrefs, and also replaces
    /// the global gPlayer.storedPrizes.
    /// </summary>
    public void SetDefaultData()
    {
        spawnCometCoin = 0f;
        loginDailogShownTime = 0;
        loginDailogCanceled = 0;
        // The starting values 30 and 3 differ from the 0 that Load uses when these keys are
        // missing.
        bonusCoins = 30;
        adjustChipsLevel = true;

        notificationInfo = new cNotifications.NotificationInfo();

        coinScore = 0; //default kIntNotFound
        instantKarmaCount = 3;
        musicState = kMusicStateNotFound;
        appReviewed = string.Empty;
        XPToNextLevel = -1; //default level == 1
        XPProgress = -1;  //Progress for level 1
        
    //Quest 
        questCardsExt = new mQuestCardState[64];

    //karma
        karmaUpgrades = new mUpgradeSlot[100];

    //level powerup
        levelPowerupTornado = 1;
        levelPowerupSpirt = 1;
        levelPowerupFence = 1;
        levelPowerupMonkeyDrum = 1;
        levelPowerupAngryMonkey = 1;
        levelPowerupPigme = 1;

    //ARCHIVEMEMT
        achievements = new int[100];
        
        freeSpinWaitTimer = 0;

        // Matches the state Load leaves after running its migration branch.
        isUpdatedToJungleTable = true;

        analyticsBucketStart = -1;
        analyticsBucketCap = 10;
        analyticsLastTimeStamp = 0;
        analyticsSessionCount = 0;
        analyticsBankedCoins = 0;
        analyticsDroppedPrizes = 0;
        analyticsTapJoyCoins = 0;
        analyticsAdColonyCoins = 0;
        analyticsAdColonyBucks = 0;
        analyticsAdColonyTokens = 0;
        analyticsFlurryCoins = 0;
        analyticsPrizeSellCoins = 0;
        analyticsPrizeSellBucks = 0;
        analyticsQuestTimer = 0;
        prizeDropperCoins = 0;
        appVersion = gSimulation.releaseVersion;  // SET THE CURRENT VERSION..
        analyticsOldQuestInProgress = string.Empty;
        analyticsQuestInProgress = "false";
        InitializeQuestCard();

        // Replaces the global prize store, so any prizes held there before are dropped from
        // memory.
        gPlayer.storedPrizes = new mStoredPrizes();

        #region for jungle table
        tableId = 0;
        tableItems_Jungle = new List<mTableItem>();
        #endregion
    }

    #endregion
//DEBUG DATA CLEANERS
    public static void DeleteExtPrefs()
    {
        // Static, so it needs no instance. Keys are deleted, not emptied, so the next Load uses
        // every default; for example, with kIsUpdatedToJungleTable gone, the migration branch runs
        // again.
        PlayerPrefs.DeleteKey(kXPProgress);
        PlayerPrefs.DeleteKey(kNotificationData);
        PlayerPrefs.DeleteKey(kKarmaUpgrades);
        PlayerPrefs.DeleteKey(kAchievements);
        PlayerPrefs.DeleteKey(kTableItems_Jungle);
        
        PlayerPrefs.DeleteKey(kMusicState);
        PlayerPrefs.DeleteKey(kAppReviewed);
        PlayerPrefs.DeleteKey(kTableId);
        PlayerPrefs.DeleteKey(kCoinScore);
        PlayerPrefs.DeleteKey(kPrizeDroperCoins);
        PlayerPrefs.DeleteKey(kInstantKarma);
        PlayerPrefs.DeleteKey(kXPToNextLevel);
        PlayerPrefs.DeleteKey(kBonusCoins);
        PlayerPrefs.DeleteKey(KTotalPrizesForOceanTable);
        
        PlayerPrefs.DeleteKey(kAnalyticsBucketStart);
        PlayerPrefs.DeleteKey(kAnalyticsBucketCap);
        PlayerPrefs.DeleteKey(kAnalyticsSessionCount);
        PlayerPrefs.DeleteKey(kAnalyticsBankedCoins);
        PlayerPrefs.DeleteKey(kAnalyticsDroppedPrizes);
        PlayerPrefs.DeleteKey(kAnalyticsTapJoyCoins);
        PlayerPrefs.DeleteKey(kAnalyticsAdColonyCoins);
        PlayerPrefs.DeleteKey(kAnalyticsAdColonyBucks);
        PlayerPrefs.DeleteKey(kAnalyticsAdColonyTokens);
        PlayerPrefs.DeleteKey(kAnalyticsFlurryCoins);
        PlayerPrefs.DeleteKey(kAnalyticsPrizeSellCoins);
        PlayerPrefs.DeleteKey(kAnalyticsPrizeSellBucks);
        PlayerPrefs.DeleteKey(kAnalyticsQuestTimer);
        PlayerPrefs.DeleteKey(kAnalyticsLastTimeStamp);
        PlayerPrefs.DeleteKey(kAnalyticsQuestInProgress);
        PlayerPrefs.DeleteKey(kAnalyticsOldQuestInProgress);

        PlayerPrefs.DeleteKey(kLevelPowerupTornado);
        PlayerPrefs.DeleteKey(kLevelPowerupSpirt);
        PlayerPrefs.DeleteKey(kLevelPowerupPigme);
        PlayerPrefs.DeleteKey(kLevelPowerupFence);
        PlayerPrefs.DeleteKey(kLevelPowerupMonkeyDrum);
        PlayerPrefs.DeleteKey(kLevelPowerupAngryMonkey);
       
        PlayerPrefs.DeleteKey(kLoginDlgShown);
        PlayerPrefs.DeleteKey(kLoginDlgCanceled);
        PlayerPrefs.DeleteKey(kUserId);
        PlayerPrefs.DeleteKey(kTimeToAwardSpin);
        PlayerPrefs.DeleteKey(kAppVersion);
        PlayerPrefs.DeleteKey(kFreeSpinWaitTimer);
        PlayerPrefs.DeleteKey(kAjustChipsLevel);

        PlayerPrefs.DeleteKey(kIsPayingUser);
        PlayerPrefs.DeleteKey(kPaidUserEventSent);
        PlayerPrefs.DeleteKey(kFbRetriveDialogShown);
        PlayerPrefs.DeleteKey(kHallOfFameDialogShown);
        PlayerPrefs.DeleteKey(kJungleUnlockDialogShown);
        PlayerPrefs.DeleteKey(kSetPrizeBar);
        PlayerPrefs.DeleteKey(kIsUpdatedToJungleTable);
        PlayerPrefs.DeleteKey(kCurrentTier);
        PlayerPrefs.DeleteKey(kQuestCardsState);
        PlayerPrefs.DeleteKey(kQuestCardsStateExt);
        
        // These keys are not read by Load in this class but are removed as well.
        PlayerPrefs.DeleteKey(kExtPrefCoinScore);
        PlayerPrefs.DeleteKey(kXPUpdate);
		PlayerPrefs.DeleteKey(kNewUserPrizeList);
		PlayerPrefs.DeleteKey(kGetPoolList);
        PlayerPrefs.DeleteKey(kJungleLoadedFirstTime);
        PlayerPrefs.DeleteKey(kLastSpawnedPrizeId);
        PlayerPrefs.DeleteKey(KMaxLevelChipCount);

        PlayerPrefs.DeleteKey(kSpawnPool);
        PlayerPrefs.DeleteKey(kVodoSpawnPool);
        // These two pool names have no constant in this class and are written as literals.
        PlayerPrefs.DeleteKey("kGeneralPool");
        PlayerPrefs.DeleteKey("kLatePool");
        PlayerPrefs.DeleteKey(kNotNeededPool);
        PlayerPrefs.DeleteKey(kRecentPrizes);
        PlayerPrefs.DeleteKey(kVodoRecentPrizes);
    }
}
