/*
 * Keeps the game's persistent player state (currencies, level and XP, table items and prizes,
 * upgrades, quest cards, achievements, settings and flags) in one MonoBehaviour singleton that
 * survives scene loads and is backed by EncPlayerPrefs. Most values follow one lazy pattern. A
 * private field starts at a "not initialized" sentinel, and the first getter read loads it from
 * EncPlayerPrefs with a "not saved" default. A missing value is then seeded from gPlayer data or
 * cMasterPrefsConverter and written back, and setters that accept a value update the field and
 * write it straight through. InitializeAllMasterPrefs touches the properties to force that seeding
 * once, and a stored flag records that it ran. GetStateJsonForServer flattens the state into one
 * JSON object keyed by the MPK constants, and SetStateFromServerJson applies such an object back
 * through the same setters after matching the user id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class cMasterPrefs : MonoBehaviour
{
	/// <summary>
	/// Sentinel pairs used by the lazy getters. A field holding the *_NOT_INITIALIZED value has not
	/// been read this session. A *_NOT_SAVED value is passed as the default to EncPlayerPrefs, so
	/// getting it back means the key is absent. Keeping the two different (-1 versus -2) lets a
	/// getter tell "not loaded yet" from "loaded but missing". The float pair is declared as int
	/// and compared against float fields, where -1 and -2 convert exactly.
	/// </summary>
	private const int FLOAT_NOT_INITIALIZED = -1;
	private const int FLOAT_NOT_SAVED = -2;
	private const int INT_NOT_INITIALIZED = -1;
	private const int INT_NOT_SAVED = -2;
	/// <summary>
	/// TutorialInfo's starting value when nothing is stored, also used when a server state lacks
	/// the tutorial key.
	/// </summary>
	private const int INT_NON_TOTURIAL_SHOWN = 0;
	private const string STRING_NOT_INITIALIZED = "STRING_NOT_INITIALIZED";
	private const string STRING_NOT_SAVED = "STRING_NOT_SAVED";
	/// <summary>
	/// kStringNotFound is the NotificationInfo lookup default and the AppReviewed fallback.
	/// kStringTrue and kStringFalse are the only strings GetBoolString produces, and every
	/// bool-backed getter returns true only for an exact "true".
	/// </summary>
	private const string kStringNotFound = "kStringNotFound";
	private const string kStringTrue = "true";
	private const string kStringFalse = "false";
	/// <summary>
	/// AppReviewed holds exactly this text once the review dialog is accepted; any other stored
	/// value reads as not accepted.
	/// </summary>
	private const string kAppReviewed = "kAppReviewed";
	/// <summary>
	/// Returned by OldUserDeviceToken when no token is stored; this default is not written back.
	/// </summary>
	private const string kDeviceTokenDefault = "0";

	#region Convert Prefix
	/// <summary>
	/// Flag keys whose stored value is the key text itself; HaveOldPrefsConvertedToMaster and
	/// HaveOldPrefsDeleted test for that exact match.
	/// </summary>
	private const string kOldPrefsConverted = "kOldPrefsConverted";
	private const string kOldPrefsDeleted = "kOldPrefsDeleted";
	#endregion

	#region MPK Keys
	/// <summary>
	/// Storage keys in EncPlayerPrefs that are also used verbatim as property names in the server
	/// JSON. Renaming one changes both the saved data and the server format, and values already
	/// stored under the old name would no longer be found.
	/// </summary>
	private const string MPK_FALLBACK_URL = "MPK_FALLBACK_URL";
	private const string MPK_NON_AWARDED_IAPS = "MPK_NON_AWARDED_IAPS";
	private const string MPK_OCEAN_TABLE_ITEMS = "MPK_OCEAN_TABLE_ITEMS";
	private const string MPK_JUNGLE_TABLE_ITEMS = "MPK_JUNGLE_TABLE_ITEMS";
	private const string MPK_OCEAN_TABLE_PRIZES = "MPK_OCEAN_TABLE_PRIZES";
	private const string MPK_JUNGLE_TABLE_PRIZES = "MPK_JUNGLE_TABLE_PRIZES";
	private const string MPK_UPGRADES_CHIPS = "MPK_UPGRADES_CHIPS";
	private const string MPK_UPGRADES_KARMA = "MPK_UPGRADES_KARMA";
	private const string MPK_UPGRADES_SPECIAL = "MPK_UPGRADES_SPECIAL";
	private const string MPK_QUEST_CARD_STATE_CANNON = "MPK_QUEST_CARD_STATE_CANNON";
	private const string MPK_QUEST_CARD_STATE_SHIELD = "MPK_QUEST_CARD_STATE_SHIELD";
	private const string MPK_QUEST_CARD_STATE_DOZER = "MPK_QUEST_CARD_STATE_DOZER";
	private const string MPK_QUEST_CARD_STATE_TORNADO = "MPK_QUEST_CARD_STATE_TORNADO";
	private const string MPK_QUEST_CARD_STATE_PIGMY = "MPK_QUEST_CARD_STATE_PIGMY";
	private const string MPK_QUEST_CARD_STATE_ANGRY_MONKEY = "MPK_QUEST_CARD_STATE_ANGRY_MONKEY";
	private const string MPK_QUEST_CARD_STATE_FENCE = "MPK_QUEST_CARD_STATE_FENCE";
	private const string MPK_QUEST_CARD_STATE_SPIRIT = "MPK_QUEST_CARD_STATE_SPIRIT";
	private const string MPK_ACHIEVEMENTS = "MPK_ACHIEVEMENTS";
	private const string MPK_DOLLARS_COUNT = "MPK_DOLLARS_COUNT";
	private const string MPK_COINS_COUNT = "MPK_COINS_COUNT";
	private const string MPK_DIAMONDS_COUNT = "MPK_DIAMONDS_COUNT";
	private const string MPK_SPIN_TOKEN_COUNT = "MPK_SPIN_TOKEN_COUNT";
	private const string MPK_LEVEL_COUNT = "MPK_LEVEL_COUNT";
	private const string MPK_XP_COUNT = "MPK_XP_COUNT";
	private const string MPK_AFX_SOUND_ON = "MPK_AFX_SOUND_ON";
	private const string MPK_MUSIC_SOUND_ON = "MPK_MUSIC_SOUND_ON";
	private const string MPK_NOTIFICATIONS_ON = "MPK_NOTIFICATIONS_ON";
	private const string MPK_NOTIFICATION_DATA = "MPK_NOTIFICATION_DATA";
	private const string MPK_LOGIN_DIALOG_SHOWN_TIME = "MPK_LOGIN_DIALOG_SHOWN_TIME";
	private const string MPK_LOGIN_DIALOG_CANCELED = "MPK_LOGIN_DIALOG_CANCELED";
	private const string MPK_GOLD_BARS = "MPK_GOLD_BARS";
	private const string MPK_COIN_SCORE = "MPK_COIN_SCORE";
	private const string MPK_INSTANT_KARMA_COUNT = "MPK_INSTANT_KARMA_COUNT";
	private const string MPK_TABLE_ID = "MPK_TABLE_ID";
	private const string MPK_PRIZE_DROPPER_COINS = "MPK_PRIZE_DROPPER_COINS";
	private const string MPK_TOTAL_PRIZES_OCEAN_TABLE = "MPK_TOTAL_PRIZES_OCEAN_TABLE";
	private const string MPK_USER_FB_ID = "MPK_USER_FB_ID";
	private const string MPK_APP_REVIEWED = "MPK_APP_REVIEWED";
	private const string MPK_PAID_USER_EVENT_SENT = "MPK_PAID_USER_EVENT_SENT";
	private const string MPK_TIME_TO_AWARD_SPIN = "MPK_TIME_TO_AWARD_SPIN";
	private const string MPK_TABLES_SELECTED_KARMA_TYPES = "MPK_TABLES_SELECTED_KARMA_TYPES";
	private const string MPK_TABLES_SELECTED_KARMA_FILLS = "MPK_TABLES_SELECTED_KARMA_FILLS";
	private const string MPK_USER_LIKED_US_FB = "MPK_USER_LIKED_US_FB";
	private const string MPK_OLD_USER_DEVICE_TOKEN = "MPK_OLD_USER_DEVICE_TOKEN";
	private const string MPK_NEXT_PRIZES = "MPK_NEXT_PRIZES";
	private const string MPK_TUTORIAL_INFO = "MPK_TUTORIAL_INFO";
	private const string MPK_OCEAN_HUD_PRIZE_VISIBLE = "MPK_OCEAN_HUD_PRIZE_VISIBLE";
	private const string MPK_JUNGLE_HUD_PRIZE_VISIBLE = "MPK_JUNGLE_HUD_PRIZE_VISIBLE";
	private const string MPK_LAST_TIME_PLAYED_TIME_STAMP = "MPK_LAST_TIME_PLAYED_TIME_STAMP";
	private const string MPK_CONSECTIVE_PLAY_DAYS = "MPK_CONSECTIVE_PLAY_DAYS";
	private const string MPK_VIBRATION_ON = "MPK_VIBRATION_ON";
	private const string MPK_PROMO_CLICKED_ONCE = "MPK_PROMO_CLICKED_ONCE";
	private const string MPK_ADNETWORK_PRIORITIES_SAVED = "MPK_ADNETWORK_PRIORITIES_SAVED";
	private const string MPK_SHOULD_SHOW_EVENT_BTN = "MPK_SHOULD_SHOW_EVENT_BTN";
	private const string MPK_VIDEO_FOR_POTION_TIMESTAMP = "MPK_VIDEO_FOR_POTION_TIMESTAMP";
	private const string MPK_SALE_SERVER_CHECK = "MPK_SALE_SERVER_CHECK";
	private const string MPK_EVENTS_SERVER_KEYS = "MPK_EVENTS_SERVER_KEYS";
	private const string MPK_SHOW_STARTER_PACK = "MPK_SHOW_STARTER_PACK";
	private const string MPK_STARTERPACK_FIRST_TIMESTAMP = "MPK_STARTERPACK_FIRST_TIMESTAMP";
	#endregion

	#region Variables
	#region Lists & disctionar
	/// <summary>
	/// In-memory caches for the JSON-backed values; null means not loaded yet, and each is filled
	/// by its getter on first access. Prize dictionaries are keyed by prize id and upgrade
	/// dictionaries by upgrade id. The two karma arrays are created with two entries, index 0 and
	/// 1.
	/// </summary>
	List<mTableItemState> _oceanTableItems;
	List<mTableItemState> _jungleTableItems;
	Dictionary<int, mPrizeSet> _oceanTablePrizes;
	Dictionary<int, mPrizeSet> _jungleTablePrizes;
	Dictionary<int, mUpgradeState> _chipUpgrades;
	Dictionary<int, mUpgradeState> _karmaUpgrades;
	Dictionary<int, mUpgradeState> _specialUpgrades;
	Dictionary<int, int> _achievements;
	mNotificationInfo _notificationInfo;
	int[] _tablesSelectedkarmaTypes;
	float[] _tablesSelectedkarmaFills;
	Dictionary<int, mNextPrize> _nextPrizes;
	List<MSIAPDetail> _nonAwardedIAPS;
	IList<int> _adNetworkProritiesSaved;
	#endregion

	#region Reference Types
	/// <summary>
	/// Assigned in Awake. Members reach the singleton through it, including the user id check in
	/// SetStateFromServerJson and the user id added to error logs.
	/// </summary>
	public static cMasterPrefs Instance;

	#endregion

	#region Quest Cards
	/// <summary>
	/// Quest card states cached as ints and sent to the server as base-2 strings. Setters accept
	/// only 0 to 4095, checked by IsValidCardUpdation.
	/// </summary>
	int _questCardCannon = INT_NOT_INITIALIZED;
	int _questCardShield = INT_NOT_INITIALIZED;
	int _questCardDozer = INT_NOT_INITIALIZED;
	int _questCardTornado = INT_NOT_INITIALIZED;
	int _questCardPigmy = INT_NOT_INITIALIZED;
	int _questCardAngryMonkey = INT_NOT_INITIALIZED;
	int _questCardFence = INT_NOT_INITIALIZED;
	int _questCardSpirit = INT_NOT_INITIALIZED;
	#endregion

	#region 
	/// <summary>
	/// Cached scalar values. The string fields behind bool properties hold "true" or "false" once
	/// loaded. _lastTimePlayedTimeStamp holds the int produced by cUtils.ConvertFromTimeToUnix.
	/// </summary>
	int _dollars = INT_NOT_INITIALIZED;
	int _coins = INT_NOT_INITIALIZED;
	int _diamonds = INT_NOT_INITIALIZED;
	int _spinTokens = INT_NOT_INITIALIZED;
	int _level = INT_NOT_INITIALIZED;
	int _xp = INT_NOT_INITIALIZED;
	string _afxSoundOn = STRING_NOT_INITIALIZED;
	string _musicSoundOn = STRING_NOT_INITIALIZED;
	string _notificationsOn = STRING_NOT_INITIALIZED;
	float _loginDailogShownTime = FLOAT_NOT_INITIALIZED;
	int _loginDailogCanceled = INT_NOT_INITIALIZED;
	int _goldBars = INT_NOT_INITIALIZED;
	int _coinScore = INT_NOT_INITIALIZED;
	int _instantKarmaCount = INT_NOT_INITIALIZED;
	int _tableId = INT_NOT_INITIALIZED;
	int _prizeDropperCoins = INT_NOT_INITIALIZED;
	int _totalPrizesOceanTable = INT_NOT_INITIALIZED;
	string _userFbId = STRING_NOT_INITIALIZED;
	string _appReviewed = STRING_NOT_INITIALIZED;
	string _paidUserEventSent = STRING_NOT_INITIALIZED;
	string _userLikedUsOnFb = STRING_NOT_INITIALIZED;
	string _oldUserDeviceToken = STRING_NOT_INITIALIZED;
	int _tutorialInfo = INT_NOT_INITIALIZED;
	string _oceanHudPrizeVisible = STRING_NOT_INITIALIZED;
	string _jungleHudPrizeVisible = STRING_NOT_INITIALIZED;
	int _lastTimePlayedTimeStamp = INT_NOT_INITIALIZED;
	int _consectivePlayDays = INT_NOT_INITIALIZED;
	string _vibrationOn = STRING_NOT_INITIALIZED;
	int _videoForPotionTimeStampValue = INT_NOT_INITIALIZED;
	string _shuoldShowEventAwardBtn = STRING_NOT_INITIALIZED;
	#endregion

	#region Other Variables
	/// <summary>
	/// Of these, only _eventsServerDates, _starterPackFirstTimeStampValue and _saleServerCheckValue
	/// are included in GetStateJsonForServer.
	/// </summary>
	string _fallbackUrl = STRING_NOT_INITIALIZED;
	int _saleServerCheckValue = INT_NOT_INITIALIZED;
	string _promoClickedOnce = STRING_NOT_INITIALIZED;
	string _eventsServerDates = STRING_NOT_INITIALIZED;
	string _showStarterPack = STRING_NOT_INITIALIZED;
	int _starterPackFirstTimeStampValue = INT_NOT_INITIALIZED;
	#endregion
	#endregion

	#region Utility Methods	
	/// <summary>
	/// Keeps this object across scene loads and publishes it as Instance. The assignment runs on
	/// every Awake, so Instance refers to whichever instance woke last.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Instance = this;
	}

	/// <summary>
	/// True only after ConvertOldPrefsToToMaster or RepopulateAllMasterPrefs has stored the flag. A
	/// missing key returns STRING_NOT_SAVED, which does not match.
	/// </summary>
	public bool HaveOldPrefsConvertedToMaster()
	{
		string converted = EncPlayerPrefs.GetString(kOldPrefsConverted, STRING_NOT_SAVED);
		return converted == kOldPrefsConverted;
	}

	/// <summary>
	/// Runs the one-time conversion. Touching every property copies values into the master keys,
	/// and only afterwards is the flag stored and WriteToDisk called. If the process stops before
	/// the flag is written, HaveOldPrefsConvertedToMaster still reports false.
	/// </summary>
	public void ConvertOldPrefsToToMaster()
	{
		InitializeAllMasterPrefs();
		EncPlayerPrefs.SetString(kOldPrefsConverted, kOldPrefsConverted);
		EncPlayerPrefs.WriteToDisk();
	}

	/// <summary>
	/// True only after DeleteOldPrefs has stored its flag.
	/// </summary>
	public bool HaveOldPrefsDeleted()
	{
		string deleted = EncPlayerPrefs.GetString(kOldPrefsDeleted, STRING_NOT_SAVED);
		return deleted == kOldPrefsDeleted;
	}

	/// <summary>
	/// Deletes the old prefs through cPlayerPrefs, then records that it did so and writes to disk.
	/// </summary>
	public void DeleteOldPrefs()
	{
		cPlayerPrefs.DeleteOldPrefs();
		EncPlayerPrefs.SetString(kOldPrefsDeleted, kOldPrefsDeleted);
		EncPlayerPrefs.WriteToDisk();
	}

	/// <summary>
	/// Rebuilds master state from scratch. The flag is removed first. The stored master keys and
	/// the cached fields are then cleared, so every getter sees its key as missing.
	/// InitializeAllMasterPrefs reseeds each value from gPlayer data or cMasterPrefsConverter, and
	/// finally the flag is stored again. Unlike ConvertOldPrefsToToMaster it does not call
	/// WriteToDisk.
	/// </summary>
	public void RepopulateAllMasterPrefs()
	{
		EncPlayerPrefs.DeleteKey(kOldPrefsConverted);

		DeleteMasterPrefsFromDisk();
		ClearMasterPrefsValues();

		InitializeAllMasterPrefs();

		EncPlayerPrefs.SetString(kOldPrefsConverted, kOldPrefsConverted);
	}

	/// <summary>
	/// Takes a JSON snapshot of the current state and feeds it back through SetStateFromServerJson,
	/// which rewrites each synced value through its setter. The snapshot carries this instance's
	/// own UserFbId, so the id check passes. The listed master keys are then deleted from
	/// EncPlayerPrefs and SetPrefsEncrypted is called. The cached fields keep their values, so
	/// getters keep returning them for the rest of the session.
	/// </summary>
	public void EncryptAndSavePrefs()
	{
		string json = GetStateJsonForServer();
		SetStateFromServerJson(json);

		DeleteMasterPrefsFromDisk();

		EncPlayerPrefs.SetPrefsEncrypted();
	}

	/// <summary>
	/// Removes the stored master keys so that getter reads after ClearMasterPrefsValues find them
	/// missing and reseed them. The last three keys are removed through Unity's PlayerPrefs rather
	/// than EncPlayerPrefs.
	/// </summary>
	void DeleteMasterPrefsFromDisk()
	{
		EncPlayerPrefs.DeleteKey(MPK_OCEAN_TABLE_ITEMS);
		EncPlayerPrefs.DeleteKey(MPK_JUNGLE_TABLE_ITEMS);
		EncPlayerPrefs.DeleteKey(MPK_OCEAN_TABLE_PRIZES);
		EncPlayerPrefs.DeleteKey(MPK_JUNGLE_TABLE_PRIZES);
		EncPlayerPrefs.DeleteKey(MPK_UPGRADES_CHIPS);
		EncPlayerPrefs.DeleteKey(MPK_UPGRADES_KARMA);
		EncPlayerPrefs.DeleteKey(MPK_UPGRADES_SPECIAL);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_CANNON);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_SHIELD);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_DOZER);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_TORNADO);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_PIGMY);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_ANGRY_MONKEY);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_FENCE);
		EncPlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_SPIRIT);
		EncPlayerPrefs.DeleteKey(MPK_ACHIEVEMENTS);
		EncPlayerPrefs.DeleteKey(MPK_DOLLARS_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_COINS_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_SPIN_TOKEN_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_LEVEL_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_XP_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_AFX_SOUND_ON);
		EncPlayerPrefs.DeleteKey(MPK_MUSIC_SOUND_ON);
		EncPlayerPrefs.DeleteKey(MPK_NOTIFICATIONS_ON);
		EncPlayerPrefs.DeleteKey(MPK_NOTIFICATION_DATA);
		EncPlayerPrefs.DeleteKey(MPK_LOGIN_DIALOG_SHOWN_TIME);
		EncPlayerPrefs.DeleteKey(MPK_LOGIN_DIALOG_CANCELED);
		EncPlayerPrefs.DeleteKey(MPK_GOLD_BARS);
		EncPlayerPrefs.DeleteKey(MPK_COIN_SCORE);
		EncPlayerPrefs.DeleteKey(MPK_INSTANT_KARMA_COUNT);
		EncPlayerPrefs.DeleteKey(MPK_TABLE_ID);
		EncPlayerPrefs.DeleteKey(MPK_PRIZE_DROPPER_COINS);
		EncPlayerPrefs.DeleteKey(MPK_TOTAL_PRIZES_OCEAN_TABLE);
		EncPlayerPrefs.DeleteKey(MPK_USER_FB_ID);
		EncPlayerPrefs.DeleteKey(MPK_APP_REVIEWED);
		EncPlayerPrefs.DeleteKey(MPK_PAID_USER_EVENT_SENT);
		EncPlayerPrefs.DeleteKey(MPK_TIME_TO_AWARD_SPIN);
		EncPlayerPrefs.DeleteKey(MPK_TABLES_SELECTED_KARMA_TYPES);
		EncPlayerPrefs.DeleteKey(MPK_TABLES_SELECTED_KARMA_FILLS);
		EncPlayerPrefs.DeleteKey(MPK_USER_LIKED_US_FB);
		EncPlayerPrefs.DeleteKey(MPK_NEXT_PRIZES);
		EncPlayerPrefs.DeleteKey(MPK_TUTORIAL_INFO);
		EncPlayerPrefs.DeleteKey(MPK_OCEAN_HUD_PRIZE_VISIBLE);
		EncPlayerPrefs.DeleteKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE);
		

		PlayerPrefs.DeleteKey(MPK_VIBRATION_ON);
		PlayerPrefs.DeleteKey(MPK_SHOULD_SHOW_EVENT_BTN);
		PlayerPrefs.DeleteKey(MPK_SALE_SERVER_CHECK);
	}

	/// <summary>
	/// Resets cached fields to their sentinels so the next getter read goes back to EncPlayerPrefs.
	/// Without this, getters would keep returning the old in-memory values after
	/// DeleteMasterPrefsFromDisk.
	/// </summary>
	void ClearMasterPrefsValues()
	{
		_fallbackUrl = STRING_NOT_INITIALIZED;

		_nonAwardedIAPS = null;
		_oceanTableItems = null;
		_jungleTableItems = null;
		_oceanTablePrizes = null;
		_jungleTablePrizes = null;
		_chipUpgrades = null;
		_karmaUpgrades = null;
		_specialUpgrades = null;
		_questCardCannon = INT_NOT_INITIALIZED;
		_questCardShield = INT_NOT_INITIALIZED;
		_questCardDozer = INT_NOT_INITIALIZED;
		_questCardTornado = INT_NOT_INITIALIZED;
		_questCardPigmy = INT_NOT_INITIALIZED;
		_questCardAngryMonkey = INT_NOT_INITIALIZED;
		_questCardFence = INT_NOT_INITIALIZED;
		_questCardSpirit = INT_NOT_INITIALIZED;
		_achievements = null;
		_dollars = INT_NOT_INITIALIZED;
		_coins = INT_NOT_INITIALIZED;
		_spinTokens = INT_NOT_INITIALIZED;
		_level = INT_NOT_INITIALIZED;
		_xp = INT_NOT_INITIALIZED;
		_afxSoundOn = STRING_NOT_INITIALIZED;
		_musicSoundOn = STRING_NOT_INITIALIZED;
		_notificationsOn = STRING_NOT_INITIALIZED;
		_notificationInfo = null;
		_loginDailogShownTime = FLOAT_NOT_INITIALIZED;
		_loginDailogCanceled = INT_NOT_INITIALIZED;
		_goldBars = INT_NOT_INITIALIZED;
		_coinScore = INT_NOT_INITIALIZED;
		_instantKarmaCount = INT_NOT_INITIALIZED;
		_tableId = INT_NOT_INITIALIZED;
		_prizeDropperCoins = INT_NOT_INITIALIZED;
		_totalPrizesOceanTable = INT_NOT_INITIALIZED;
		_userFbId = STRING_NOT_INITIALIZED;
		_appReviewed = STRING_NOT_INITIALIZED;
		_paidUserEventSent = STRING_NOT_INITIALIZED;
		_tablesSelectedkarmaTypes = null;
		_tablesSelectedkarmaFills = null;
		_userLikedUsOnFb = STRING_NOT_INITIALIZED;
		_videoForPotionTimeStampValue = INT_NOT_INITIALIZED;
		_nextPrizes = null;
		_tutorialInfo = INT_NOT_INITIALIZED;
		_oceanHudPrizeVisible = STRING_NOT_INITIALIZED;
		_jungleHudPrizeVisible = STRING_NOT_INITIALIZED;
		_vibrationOn = STRING_NOT_INITIALIZED;
		_shuoldShowEventAwardBtn = STRING_NOT_INITIALIZED;
		_saleServerCheckValue = INT_NOT_INITIALIZED;		
	}

	/// <summary>
	/// Reads each listed property once, purely for the lazy-load side effect. Any getter whose key
	/// is missing seeds the value from gPlayer data or cMasterPrefsConverter and saves it; the
	/// locals themselves are never used. Table prizes use id 0 for ocean and 1 for jungle, the
	/// mapping used throughout this class.
	/// </summary>
	void InitializeAllMasterPrefs()
	{
		var tableItems1 = OceanTableItems;
		var tableItems2 = JungleTableItems;
		var tablePrize1 = GetTablePrizes(0);
		var tablePrize2 = GetTablePrizes(1);
		var upgrades1 = GetUpgrades(UpgradeType.Chip);
		var upgrades2 = GetUpgrades(UpgradeType.Karma);
		var upgrades3 = GetUpgrades(UpgradeType.Special);
		var questCards1 = QuestCardCannon;
		var questCards2 = QuestCardShield;
		var questCards3 = QuestCardDozer;
		var questCards4 = QuestCardTornado;
		var questCards5 = QuestCardPigmy;
		var questCards6 = QuestCardAngryMonkey;
		var questCards7 = QuestCardFence;
		var questCards8 = QuestCardSpirit;
		var ach = GetAchievements();
		var dollars = Dollars;
		var coins = Coins;
		var spinTokens = SpinTokens;
		var level = Level;
		var afxOn = AfxSoundOn;
		var mOn = MusicSoundOn;
		var notiOn = NotificationsOn;
		var noti = NotificationInfo;
		var loginShownTine = LoginDailogShownTime;
		var loginCanceled = LoginDailogCanceled;
		var goldBars = GoldBars;
		var coinScore = CoinScore;
		var instantKarma = InstantKarmaCount;
		var tableId = TableId;
		var prizeDropperCoins = PrizeDropperCoins;
		var prizesOcean = TotalPrizesOceanTable;
		var fbId = UserFbId;
		var reviewed = AppReviewed;
		var paidUserSend = PaidUserEventSent;
		var selectedTypes = TablesSelectedkarmaTypes;
		var selectedFills = TablesSelectedkarmaFills;
		var usLikedFb = UserLikedUsOnFb;
		var nextPrize = NextPrizes;
		var tutInfo = TutorialInfo;
		var prizeOceanVis = OceanHudPrizeVisible;
		var prizeJungleVis = JungleHudPrizeVisible;
		var xp = XP;
	}
    #endregion

    #region Server Controller
    /// <summary>
    /// sets the local states from the server provided data
    /// </summary>
    /// <param name="jsonString">Json data</param>
    public string SetStateFromServerJson(string jsonString)
    {
		
		// Applies a server state object to local prefs and returns an empty string on success or a
		// message otherwise. Required keys are read with the dictionary indexer, so a missing one
		// throws and ends in the catch. Values assigned before that point stay applied and saved.
		// Keys added later (next prizes, tutorial, HUD flags, diamonds, events, starter pack) are
		// tested with ContainsKey instead.
		try
        {
			// parse into dictionary
			Dictionary<string, object> dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonString);
			// Json.NET returns null for input such as the literal null. That case is reported to
			// the server without a stack trace, and the same text is returned.
			if(dictionary == null)
            {
				string msg = "Dictionary is null after parsing server json";
				SendErrorLog(gConstants.ErrorCodes.ErrorServerLoadStateNull, msg, false);
				return msg;
            }

			// compare local user id and server send user id
			string serverDeviceId = dictionary[MPK_USER_FB_ID].ToString();

			// Nothing is applied unless the server's MPK_USER_FB_ID equals the local UserFbId
			// under an ordinal string comparison. Reading UserFbId here can itself seed the id
			// from gPlayer.dataExt and save it.
			if (Instance.UserFbId.Equals(serverDeviceId))
			{
				//============Set Latest incoming Data==============

				SRSetTableItems(0, dictionary[MPK_OCEAN_TABLE_ITEMS]);
				SRSetTableItems(1, dictionary[MPK_JUNGLE_TABLE_ITEMS]);

				// Prize and upgrade helpers take the whole dictionary and look up their own key,
				// while table items receive the raw value. Each helper deserializes its value's
				// JSON text, replaces the cache and saves.
				SRSetTablePrizes(0, dictionary);
				SRSetTablePrizes(1, dictionary);

				SRSetUpgrades(UpgradeType.Chip, dictionary);
				SRSetUpgrades(UpgradeType.Karma, dictionary);
				SRSetUpgrades(UpgradeType.Special, dictionary);

				// Quest cards arrive as base-2 strings written by GetStateJsonForServer. For
				// example, "101" parses to 5 and "111111111111" to 4095. Each setter still rejects
				// values outside 0 to 4095.
				QuestCardCannon = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_CANNON].ToString(), 2);
				QuestCardShield = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_SHIELD].ToString(), 2);
				QuestCardDozer = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_DOZER].ToString(), 2);
				QuestCardTornado = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_TORNADO].ToString(), 2);
				QuestCardPigmy = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_PIGMY].ToString(), 2);
				QuestCardAngryMonkey = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_ANGRY_MONKEY].ToString(), 2);
				QuestCardFence = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_FENCE].ToString(), 2);
				QuestCardSpirit = Convert.ToInt32(dictionary[MPK_QUEST_CARD_STATE_SPIRIT].ToString(), 2);

				// The quest card setters only store values. Card states are therefore recalculated
				// here once all eight are assigned; the getters do the same for a single card when
				// they first load it.
				CalculateCardsLockStates();

				// Convert.ToInt32 accepts the integer objects Json.NET produces for JSON numbers.
				// The Dollars and SpinTokens setters also report the change to analytics, and the
				// currency setters refuse negative totals with a logged error.
				Dollars = Convert.ToInt32(dictionary[MPK_DOLLARS_COUNT]);
				Coins = Convert.ToInt32(dictionary[MPK_COINS_COUNT]);
				SpinTokens = Convert.ToInt32(dictionary[MPK_SPIN_TOKEN_COUNT]);
				Level = Convert.ToInt32(dictionary[MPK_LEVEL_COUNT]);
				XP = Convert.ToInt32(dictionary[MPK_XP_COUNT]);

				// GetStateJsonForServer writes these as JSON booleans, so Convert.ToBoolean
				// receives bool objects. The setters store them as "true" or "false" strings.
				AfxSoundOn = Convert.ToBoolean(dictionary[MPK_AFX_SOUND_ON]);
				MusicSoundOn = Convert.ToBoolean(dictionary[MPK_MUSIC_SOUND_ON]);
				NotificationsOn = Convert.ToBoolean(dictionary[MPK_NOTIFICATIONS_ON]);

				// Nested objects and arrays come back as Json.NET tokens whose ToString gives JSON
				// text. That is why this value and the array values go through ToString before
				// they are parsed again.
				NotificationInfo = JsonConvert.DeserializeObject<mNotificationInfo>(dictionary[MPK_NOTIFICATION_DATA].ToString());
				LoginDailogShownTime = float.Parse(dictionary[MPK_LOGIN_DIALOG_SHOWN_TIME].ToString());
				LoginDailogCanceled = Convert.ToInt32(dictionary[MPK_LOGIN_DIALOG_CANCELED]);

				GoldBars = Convert.ToInt32(dictionary[MPK_GOLD_BARS]);
				CoinScore = Convert.ToInt32(dictionary[MPK_COIN_SCORE]);
				InstantKarmaCount = Convert.ToInt32(dictionary[MPK_INSTANT_KARMA_COUNT]);

				TableId = Convert.ToInt32(dictionary[MPK_TABLE_ID]);
				PrizeDropperCoins = Convert.ToInt32(dictionary[MPK_PRIZE_DROPPER_COINS]);
				TotalPrizesOceanTable = Convert.ToInt32(dictionary[MPK_TOTAL_PRIZES_OCEAN_TABLE]);

				// AppReviewed is a plain string on both sides and is copied unchanged.
				AppReviewed = dictionary[MPK_APP_REVIEWED].ToString();
				PaidUserEventSent = Convert.ToBoolean(dictionary[MPK_PAID_USER_EVENT_SENT]);

				// The karma arrays are parsed by the fastJSON helpers at the end of the class; a
				// JSON array such as [2,0] becomes a two-element array.
				TablesSelectedkarmaTypes = DeserialiseToIntArray(dictionary[MPK_TABLES_SELECTED_KARMA_TYPES].ToString());
				TablesSelectedkarmaFills = DeserialiseToFloatArray(dictionary[MPK_TABLES_SELECTED_KARMA_FILLS].ToString());

				UserLikedUsOnFb = Convert.ToBoolean(dictionary[MPK_USER_LIKED_US_FB]);

				// Set when the server state lacks next prizes or tutorial info, which this code
				// also stores locally. The caller then learns the server copy is older. Missing
				// HUD flags or diamonds fall back to defaults without setting it.
				bool hasNewPrefs = false;

				if (dictionary.ContainsKey(MPK_NEXT_PRIZES))
				{
					NextPrizes = JsonConvert.DeserializeObject<Dictionary<int, mNextPrize>>(dictionary[MPK_NEXT_PRIZES].ToString());
				}					
				else
				{
					// Dropping both the stored key and the cache makes the NextPrizes read in the
					// log call below rebuild an empty dictionary and save it, so that log line is
					// what recreates the default.
					EncPlayerPrefs.DeleteKey(MPK_NEXT_PRIZES);
					_nextPrizes = null;
					Debug.Log(NextPrizes);
					hasNewPrefs = true;
				}

				if (dictionary.ContainsKey(MPK_TUTORIAL_INFO))
				{
					TutorialInfo = Convert.ToInt32(dictionary[MPK_TUTORIAL_INFO]);
				}
				else
				{
					// Same reset pattern: the TutorialInfo read in the log call stores
					// INT_NON_TOTURIAL_SHOWN (0) as the new value.
					EncPlayerPrefs.DeleteKey(MPK_TUTORIAL_INFO);
					_tutorialInfo = INT_NOT_INITIALIZED;
					Debug.Log(TutorialInfo);
					hasNewPrefs = true;
				}

				if (dictionary.ContainsKey(MPK_OCEAN_HUD_PRIZE_VISIBLE))
				{
					OceanHudPrizeVisible = Convert.ToBoolean(dictionary[MPK_OCEAN_HUD_PRIZE_VISIBLE]);
				}
				else
				{
					// The setter writes "false" right after the delete, so the key ends up stored
					// with the default value.
					EncPlayerPrefs.DeleteKey(MPK_OCEAN_HUD_PRIZE_VISIBLE);
					OceanHudPrizeVisible = false;
					Debug.Log(OceanHudPrizeVisible);
				}	

				if (dictionary.ContainsKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE))
				{
					JungleHudPrizeVisible = Convert.ToBoolean(dictionary[MPK_JUNGLE_HUD_PRIZE_VISIBLE]);
				}
				else
				{
					EncPlayerPrefs.DeleteKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE);
					JungleHudPrizeVisible = false;
					Debug.Log(JungleHudPrizeVisible);
				}

				//new Prefs
				if (dictionary.ContainsKey(MPK_DIAMONDS_COUNT))
				{
					Diamonds = Convert.ToInt32(dictionary[MPK_DIAMONDS_COUNT]);
				}
				else
				{
					// The Diamonds read in the log call reseeds through
					// GetMPlayerPrimitiveSavedValue, which stores 0.
					EncPlayerPrefs.DeleteKey(MPK_DIAMONDS_COUNT);
					_diamonds = INT_NOT_INITIALIZED;
					Debug.Log(Diamonds);					
				}



				/*
			* Syncing can't handle missing keys or not able to do if value type is different.
			* So adding these extra keys here 
			* and saving in extra method so that rest of syncing will have new format of data.
			*/

				

				if (dictionary.ContainsKey(MPK_EVENTS_SERVER_KEYS))
				{
					// Optional keys. When one is absent, the local value is left as it is rather
					// than reset.
					EventsServerDates = dictionary[MPK_EVENTS_SERVER_KEYS].ToString();
				}

				if (dictionary.ContainsKey(MPK_STARTERPACK_FIRST_TIMESTAMP))
				{
					StarterPackFirstTimeStamp = Convert.ToInt32(dictionary[MPK_STARTERPACK_FIRST_TIMESTAMP]);
				}				

				// Reached only after every required key has been applied. "Server State Outdated."
				// therefore signals missing newer keys while the rest of the state is already in
				// place.
				if (hasNewPrefs)
				{
					return "Server State Outdated.";
				}
								
				return string.Empty;
			}
			else
			{
				// No value is written when the ids differ.
				return "local and server facebook Ids mismatch.";
			}
		}
		catch (Exception e)
		{
			// Parse, conversion and missing-key failures all end here. Only the message text is
			// returned, and nothing is sent to the server.
			return "Exception: " + e.Message;
		}
    }

    /// <summary>
    /// Calculate which cards are to be locked and which are to be displayed
    /// </summary>
    static void CalculateCardsLockStates()
    {
        // Each call recomputes one card from its stored state. The cQuestData card ids pair
        // one-to-one with the eight MPK quest card keys.
        cQuestData.CalculateCardState(cQuestData.cCard_Cannon);
        cQuestData.CalculateCardState(cQuestData.cCard_Shield);
        cQuestData.CalculateCardState(cQuestData.cCard_MegaDozer);
        cQuestData.CalculateCardState(cQuestData.cCard_Tornado);
        cQuestData.CalculateCardState(cQuestData.cCard_Pigme);
        cQuestData.CalculateCardState(cQuestData.cCard_Monkey);
        cQuestData.CalculateCardState(cQuestData.cCard_Fence);
        cQuestData.CalculateCardState(cQuestData.cCard_Spirt);
    }

    /// <summary>
    /// set table itmes
    /// </summary>
    /// <param name="tableId">tableId</param>
    /// <param name="rawJson">raw json</param>
    void SRSetTableItems(int tableId, object rawJson)
    {
		// The raw value's ToString gives the JSON array text. SaveTableItems then replaces the
		// cache and stored string for table 0 or 1, and logs an error for any other id.
		var savedItems = JsonConvert.DeserializeObject<List<mTableItemState>>(rawJson.ToString());
		Debug.Log(tableId + "=-==-="+savedItems.Count);
        SaveTableItems(tableId, savedItems);
    }

    /// <summary>
    /// set table prizes
    /// </summary>
    /// <param name="tableId">table Id</param>
    /// <param name="wholeDict">Dictionary</param>
    void SRSetTablePrizes(int tableId, Dictionary<string,object> wholeDict)
    {
		// The cache is set before saving so that GetTablePrizes returns the new dictionary without
		// re-reading it. SaveTablePrizes serializes it back under the same key.
		var json = wholeDict[GetPrefsKeyForTablePrizes(tableId)].ToString();
        var tablePrizes = JsonConvert.DeserializeObject<Dictionary<int, mPrizeSet>>(json);
		Debug.Log(tableId + "=-==-=" + tablePrizes.Count);
        SetPrizesDictForTable(tableId, tablePrizes);
        SaveTablePrizes(tableId, tablePrizes);
    }

    /// <summary>
    /// Set Upgrades
    /// </summary>
    /// <param name="upType">Up gtype</param>
    /// <param name="wholeDict">Dictionary</param>
    void SRSetUpgrades(UpgradeType upType, Dictionary<string,object> wholeDict)
    {
		// SetUpgradesDict must run before SaveUpgrades, because SaveUpgrades serializes whatever
		// GetUpgradesDict currently holds rather than a dictionary passed to it.
		var json = wholeDict[GetUpgradesKey(upType)].ToString();
        var upgrades = JsonConvert.DeserializeObject<Dictionary<int, mUpgradeState>>(json);
		Debug.Log(upType + "=-==-=" + upgrades.Count);
        SetUpgradesDict(upType, upgrades);
        SaveUpgrades(upType);
    }
    #endregion

    #region Json for Server
    /// <summary>
    /// Creates the Master Prefs State for Server in Json
    /// </summary>
    public string GetStateJsonForServer()
    {

        // Most values are read through their properties, so building the snapshot also lazily
        // loads and seeds anything not yet loaded. Quest cards are sent as base-2 strings; for
        // example, 12 becomes "1100". MPK_TIME_TO_AWARD_SPIN is the current time when the JSON is
        // built. The video-for-potion and sale-check entries use the raw fields, so they are -1
        // (INT_NOT_INITIALIZED) when their getters have not run this session. Json.NET writes the
        // dictionary as one flat object keyed by the MPK names.
        var dict = new Dictionary<string, object>
        {
            {MPK_USER_FB_ID,UserFbId},
            { MPK_XP_COUNT,XP},
            { MPK_LEVEL_COUNT,Level},
            { MPK_COIN_SCORE,CoinScore},
            { MPK_COINS_COUNT,Coins},
            { MPK_DOLLARS_COUNT, Dollars},
            { MPK_GOLD_BARS,GoldBars},
            { MPK_SPIN_TOKEN_COUNT,SpinTokens},
            { MPK_INSTANT_KARMA_COUNT,InstantKarmaCount},

            { GetPrefsKeyForTablePrizes(0),GetTablePrizes(0)},
            { GetPrefsKeyForTablePrizes(1),GetTablePrizes(1)},

            { MPK_QUEST_CARD_STATE_CANNON, Convert.ToString(QuestCardCannon, 2) },
            { MPK_QUEST_CARD_STATE_SHIELD, Convert.ToString(QuestCardShield, 2) },
            { MPK_QUEST_CARD_STATE_DOZER, Convert.ToString(QuestCardDozer, 2) },
            { MPK_QUEST_CARD_STATE_TORNADO, Convert.ToString(QuestCardTornado, 2) },
            { MPK_QUEST_CARD_STATE_PIGMY, Convert.ToString(QuestCardPigmy, 2) },
            { MPK_QUEST_CARD_STATE_ANGRY_MONKEY, Convert.ToString(QuestCardAngryMonkey, 2) },
            { MPK_QUEST_CARD_STATE_FENCE, Convert.ToString(QuestCardFence, 2) },
			{ MPK_QUEST_CARD_STATE_SPIRIT, Convert.ToString(QuestCardSpirit, 2) },

			{ GetUpgradesKey(UpgradeType.Chip),GetUpgrades(UpgradeType.Chip)},
			{ GetUpgradesKey(UpgradeType.Karma),GetUpgrades(UpgradeType.Karma)},
			{ GetUpgradesKey(UpgradeType.Special),GetUpgrades(UpgradeType.Special)},

			{ MPK_TABLE_ID,TableId},
			{ MPK_OCEAN_TABLE_ITEMS,OceanTableItems},
			{ MPK_JUNGLE_TABLE_ITEMS,JungleTableItems},
			{MPK_VIDEO_FOR_POTION_TIMESTAMP,_videoForPotionTimeStampValue},
			{MPK_LOGIN_DIALOG_SHOWN_TIME,LoginDailogShownTime},
			{MPK_LOGIN_DIALOG_CANCELED,LoginDailogCanceled},
			{MPK_PRIZE_DROPPER_COINS,PrizeDropperCoins},
			{MPK_TOTAL_PRIZES_OCEAN_TABLE,TotalPrizesOceanTable},
			{MPK_TIME_TO_AWARD_SPIN,cUtils.ConvertFromTimeToUnix(DateTime.Now)},

			{MPK_TABLES_SELECTED_KARMA_TYPES,TablesSelectedkarmaTypes},
			{MPK_TABLES_SELECTED_KARMA_FILLS,TablesSelectedkarmaFills},

			{ MPK_AFX_SOUND_ON,  AfxSoundOn},
			{ MPK_MUSIC_SOUND_ON, MusicSoundOn},
			{ MPK_NOTIFICATIONS_ON,NotificationsOn},
			{ MPK_NOTIFICATION_DATA,NotificationInfo},

			{ MPK_USER_LIKED_US_FB,UserLikedUsOnFb},
			{ MPK_PAID_USER_EVENT_SENT,PaidUserEventSent},
			{ MPK_APP_REVIEWED,AppReviewed },

			{ MPK_NEXT_PRIZES,NextPrizes},
			{ MPK_TUTORIAL_INFO,TutorialInfo},
			{ MPK_OCEAN_HUD_PRIZE_VISIBLE,OceanHudPrizeVisible},
			{ MPK_JUNGLE_HUD_PRIZE_VISIBLE,JungleHudPrizeVisible},
			//new Prefs
			{MPK_DIAMONDS_COUNT,Diamonds},
			{MPK_EVENTS_SERVER_KEYS,EventsServerDates},
			{ MPK_STARTERPACK_FIRST_TIMESTAMP,StarterPackFirstTimeStamp},
			{ MPK_SALE_SERVER_CHECK,_saleServerCheckValue}

		};

		return JsonConvert.SerializeObject(dict);
    }
    #endregion

    #region Table Items
    /// <summary>
    /// Ocean is table 0. On first read, a missing key is filled with the converter's items for
    /// table 0 and saved; otherwise the stored JSON list is deserialized. Later reads return the
    /// same list instance, so changes made to it stay in memory until saved through SaveTableItems.
    /// </summary>
    public List<mTableItemState> OceanTableItems
    {
        get {
            if (_oceanTableItems == null)
            {
                var items = EncPlayerPrefs.GetString(MPK_OCEAN_TABLE_ITEMS, STRING_NOT_SAVED);
                if (items == STRING_NOT_SAVED)
                {
                    // not saved yet: convert the old prefs' items and save them
                    _oceanTableItems = cMasterPrefsConverter.GetConvertedTableItems(0);
                    SaveOceanTableItems(_oceanTableItems);
                }
                else
                {
                    _oceanTableItems = JsonConvert.DeserializeObject<List<mTableItemState>>(items);
                }
            }
            return _oceanTableItems;
        }
    }

    /// <summary>
    /// Jungle counterpart of OceanTableItems, using table 1 and MPK_JUNGLE_TABLE_ITEMS.
    /// </summary>
    public List<mTableItemState> JungleTableItems
    {
        get {
            if (_jungleTableItems == null)
            {
                var items = EncPlayerPrefs.GetString(MPK_JUNGLE_TABLE_ITEMS, STRING_NOT_SAVED);
                if (items == STRING_NOT_SAVED)
                {
                    // not saved yet: convert the old prefs' items and save them
                    _jungleTableItems = cMasterPrefsConverter.GetConvertedTableItems(1);
                    SaveJungleTableItems(_jungleTableItems);
                }
                else
                {
                    _jungleTableItems = JsonConvert.DeserializeObject<List<mTableItemState>>(items);
                }
            }
            return _jungleTableItems;
        }
    }

    /// <summary>
    /// Save the table Items
    /// </summary>
    /// <param name="tableId">Table ID</param>
    /// <param name="items">item list</param>
    public void SaveTableItems(int tableId, List<mTableItemState> items)
    {
        // Only ids 0 and 1 are stored. Any other id is logged as an error and the items are not
        // kept.
        switch (tableId)
        {
            case 0:
                SaveOceanTableItems(items);
                break;
            case 1:
                SaveJungleTableItems(items);
                break;
            default:
                Debug.LogError("Invalid tableId : " + tableId);
                break;
        }
    }

    /// <summary>
    /// Replaces the cached list with the given one and stores its JSON. The Count in the log line
    /// requires a non-null list.
    /// </summary>
    void SaveOceanTableItems(List<mTableItemState> items)
    {
        _oceanTableItems = items;
        Debug.Log("ocean table items: " + _oceanTableItems.Count);
        var json = JsonConvert.SerializeObject(_oceanTableItems);
        EncPlayerPrefs.SetString(MPK_OCEAN_TABLE_ITEMS, json);
    }

    /// <summary>
    /// Jungle counterpart of SaveOceanTableItems.
    /// </summary>
    void SaveJungleTableItems(List<mTableItemState> items)
    {
        _jungleTableItems = items;
        Debug.Log("jungle table items: " + _jungleTableItems.Count);
        var json = JsonConvert.SerializeObject(_jungleTableItems);
        EncPlayerPrefs.SetString(MPK_JUNGLE_TABLE_ITEMS, json);
    }

    /// <summary>
    /// Copy the current table items into the prefs data
    /// </summary>
    public void CopyTableItemsToPrefsData()
    {
        // Runs only while the main menu UI is active and returns silently otherwise. The scene
        // check below then logs an error when the loaded scene is not one of the table scenes.
        if (cUI.activeId != cUI.UI.mainMenu)
            return;

        // The table scenes are SceneMain and SceneJungle, compared by their enum names against
        // Application.loadedLevelName.
        bool isInTable = Application.loadedLevelName == Scenes.SceneMain.ToString() || Application.loadedLevelName == Scenes.SceneJungle.ToString();
        if (isInTable)
        {
            List<mTableItemState> items = new List<mTableItemState>();
			List<mTableInstance> tableItems = null;
            // TableId 0 selects the ocean simulation list; every other value selects the jungle
            // list.
            if(Instance.TableId == 0)
            {
                tableItems = gSimulation.tableItems_Ocean;
            }
            else
            {
                tableItems = gSimulation.tableItems_Jungle;
            }
			
            // Entries that are null, or whose instance is null, are skipped. Each remaining entry
            // is captured into a new mTableItemState.
            foreach(mTableInstance instance in tableItems)
            {
                if(instance != null && instance.instance != null)
                {
                    mTableItemState state = new mTableItemState();
                    state.Populate(instance);
                    items.Add(state);
                }
            }
			// Saved under the current TableId, replacing that table's cached and stored items
			// completely.
			SaveTableItems(TableId, items);
		}
		else Debug.LogError("ERROR!!!!! cUI.activeId:" + cUI.activeId);
    }
    #endregion

    #region Table Prizes
    /// <summary>
    /// Loads a table's prize dictionary on demand. A set cache is returned directly. Otherwise the
    /// stored JSON is deserialized, or, when the key is missing, the converter's prizes are taken
    /// and saved. Either way the result is cached. Only ids 0 and 1 are mapped; other ids are
    /// reported as errors.
    /// </summary>
    public Dictionary<int,mPrizeSet> GetTablePrizes(int tableId)
    {
        var tablePrizes = GetPrizesDictForTable(tableId);
        if (tablePrizes == null)
        {
            var prefsKey = GetPrefsKeyForTablePrizes(tableId);
            var prizesJson = EncPlayerPrefs.GetString(prefsKey, STRING_NOT_SAVED);
            if (prizesJson == STRING_NOT_SAVED)
            {
                tablePrizes = cMasterPrefsConverter.GetConvertedPrizes(tableId);
                SaveTablePrizes(tableId, tablePrizes);
            }
            else
            {               
                tablePrizes = JsonConvert.DeserializeObject<Dictionary<int, mPrizeSet>>(prizesJson);
            }
            SetPrizesDictForTable(tableId, tablePrizes);
        }
        return tablePrizes;
    }

    /// <summary>
    /// save prize on call
    /// </summary>
    /// <param name="tableId">Table Id</param>
    /// <param name="prizeId">prize Id</param>
    /// <param name="color">color</param>
    /// <param name="count">count</param>
    public void AddTablePrizeCount(int tableId,int prizeId, int color, int count)
    {
		// Adds count to one colour of one prize, where a negative count decreases it: color 0 is
		// yellow, 1 blue, 2 red. With yellowCount 3 and count -5 the result is -2, which fails
		// IsValidPrizeUpdate. Nothing is then saved, and ErrorPrizeNegativeComsume is reported
		// with the arguments and a stack trace.
		var tablePrizes = GetTablePrizes(tableId);
        if(tablePrizes != null && tablePrizes.ContainsKey(prizeId))
        {
            var prize = tablePrizes[prizeId];

            // An unknown color is only written to Debug.Log, and the method returns before any
            // save or error report.
            switch (color)
            {
                case 0:
                    prize.yellowCount += count;
                    break;
                case 1:
                    prize.blueCount += count;
                    break;
                case 2:
                    prize.redCount += count;
                    break;
                default:
                    Debug.Log("tried to update invalid color :" + color);
                    return;                    
            }
			// The dictionary is persisted only when all three counts of the changed prize are
			// still zero or more.
			if (IsValidPrizeUpdate(prize))
			{
				SaveTablePrizes(tableId, tablePrizes);
			}
			else
			{				
                string log = "tableId=" + tableId + ",prizeId=" +
                    prizeId + ",color=" + color + ",count=" + count;

                SendErrorLog(gConstants.ErrorCodes.ErrorPrizeNegativeComsume, log, true);
			}
		}
		else
		{	
			string log = "tableId=" + tableId + ",prizeId=" +
				prizeId + ",color=" + color + ",count=" + count;

			SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidIdOrNull, log, true);
        }      
    }

    /// <summary>
    /// Stores the dictionary's JSON under the table's key; an empty serialization is reported
    /// instead of written. The cache is not touched here, so callers set it themselves.
    /// </summary>
    void SaveTablePrizes(int tableId, Dictionary<int,mPrizeSet> tablePrizes)
    {
        var stateJson = JsonConvert.SerializeObject(tablePrizes);
        if (string.IsNullOrEmpty(stateJson))
        {
            string log = "user's fbId=" + cMasterPrefs.Instance.UserFbId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizePrizeJsonNullOnSave, log, true);
            return;
        }

        var prefsKey = GetPrefsKeyForTablePrizes(tableId);
        EncPlayerPrefs.SetString(prefsKey, stateJson);
    }

    /// <summary>
    /// True when the yellow, blue and red counts are each zero or more.
    /// </summary>
    bool IsValidPrizeUpdate(mPrizeSet updatedPrize)
	{		
		return updatedPrize.yellowCount>-1 && updatedPrize.blueCount > -1 && updatedPrize.redCount > -1; 
	}
    /// <summary>
    /// Maps table 0 to the ocean cache and 1 to the jungle cache; other ids are reported and return
    /// null.
    /// </summary>
    Dictionary<int, mPrizeSet> GetPrizesDictForTable(int tableId)
    {
        if (tableId == 0) return _oceanTablePrizes;
        if (tableId == 1) return _jungleTablePrizes;
        string log = "Invalid tableId passed on GetPrizesDict tableId=" + tableId;
        SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
        return null;
    }
    /// <summary>
    /// Same mapping for writes; an invalid id is reported and nothing is stored.
    /// </summary>
    void SetPrizesDictForTable(int tableId, Dictionary<int, mPrizeSet> deserializedDict)
    {
        if (tableId == 0)
        {
            _oceanTablePrizes = deserializedDict;
            return;
        }
        if (tableId == 1)
        {
            _jungleTablePrizes = deserializedDict;
            return;
        }
        string log = "Invalid tableId passed on SetPrizesDict tableId=" + tableId;
        SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
    }
    /// <summary>
    /// Returns the ocean or jungle prize key; any other id is reported and yields an empty string.
    /// </summary>
    string GetPrefsKeyForTablePrizes(int tableId)
    {
        string key = string.Empty;
        if (tableId == 0) key = MPK_OCEAN_TABLE_PRIZES;
        if (tableId == 1) key = MPK_JUNGLE_TABLE_PRIZES;
        if (key == string.Empty)
        {
            string log = "Invalid tableId passed on GetPrefsKeyForTablePrizes tableId=" + tableId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
        }
        return key;
    }
    #endregion

    #region Upgrades
    /// <summary>
    /// Same lazy pattern as GetTablePrizes, but with an empty-string default. A missing or empty
    /// stored string makes the converter's upgrades the value, which is cached first and then
    /// saved.
    /// </summary>
    Dictionary<int,mUpgradeState> GetUpgrades(UpgradeType upgradeType_)
    {
        var currentUpgradeDict = GetUpgradesDict(upgradeType_);
        if (currentUpgradeDict == null)
        {
            var prefsKey = GetUpgradesKey(upgradeType_);
            var dictJson = EncPlayerPrefs.GetString(prefsKey, string.Empty);
            if (string.IsNullOrEmpty(dictJson))
            {
                currentUpgradeDict = cMasterPrefsConverter.GetConvertedUpgrades(upgradeType_);
                SetUpgradesDict(upgradeType_, currentUpgradeDict);
                SaveUpgrades(upgradeType_);
            }
            else
            {
                currentUpgradeDict = JsonConvert.DeserializeObject<Dictionary<int, mUpgradeState>>(dictJson);
                SetUpgradesDict(upgradeType_, currentUpgradeDict);
            }
        }
        return currentUpgradeDict;
    }

    /// <summary>
    /// Get Upgrade
    /// </summary>
    /// <param name="upgradeType_">Upgrade Type</param>
    /// <param name="upgradeId">Upgrade Id</param>
    /// <returns></returns>
    public mUpgradeState GetUpgrade(UpgradeType upgradeType_, int upgradeId)
    {
        // Returns null for an id missing from that type's dictionary and reports it with a stack
        // trace, so callers must handle null.
        var upgradeDict = GetUpgrades(upgradeType_);
        if (upgradeDict.ContainsKey(upgradeId))
        {
            return upgradeDict[upgradeId];
        }
        else
        {			
			string log = "Invalid upgradeId passed =" + upgradeId;
			SendErrorLog(gConstants.ErrorCodes.ErrorUpgradesInvalidId, log, true);
            return null;
        }
    }

    /// <summary>
    /// Chip and Karma have their own keys, and every other UpgradeType value shares the special
    /// key. GetUpgradesDict and SetUpgradesDict use the same three-way split.
    /// </summary>
    string GetUpgradesKey(UpgradeType upgradeType_)
    {
        if (upgradeType_ == UpgradeType.Chip)
            return MPK_UPGRADES_CHIPS;
		
        if (upgradeType_ == UpgradeType.Karma)
            return MPK_UPGRADES_KARMA;
		
        return MPK_UPGRADES_SPECIAL;
    }

    Dictionary<int, mUpgradeState> GetUpgradesDict(UpgradeType upgradeType_)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            return _chipUpgrades;
        }
        if (upgradeType_ == UpgradeType.Karma)
        {
            return _karmaUpgrades;
        }
        return _specialUpgrades;
    }

    void SetUpgradesDict(UpgradeType upgradeType_, Dictionary<int, mUpgradeState> deserializedDict)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            _chipUpgrades = deserializedDict;
        }
        else
        if (upgradeType_ == UpgradeType.Karma)
        {
            _karmaUpgrades = deserializedDict;
        }
        else
            _specialUpgrades = deserializedDict;
    }

    /// <summary>
    /// Serializes the cached dictionary for the type, so the cache must already hold the intended
    /// value. An empty serialization is reported and not written.
    /// </summary>
    public void SaveUpgrades(UpgradeType upgradeType_)
    {
        var dict = GetUpgradesDict(upgradeType_);
        var json = JsonConvert.SerializeObject(dict);
        if (string.IsNullOrEmpty(json))
        {
            string log = "user's fbId=" + cMasterPrefs.Instance.UserFbId;
            SendErrorLog(gConstants.ErrorCodes.ErrorUpgradesJsonNullOnSave, log, true);
            return;
        }

        var prefsKey = GetUpgradesKey(upgradeType_);
        EncPlayerPrefs.SetString(prefsKey, json);
    }
    #endregion

    #region CardState
    /// <summary>
    /// Each quest card property has the same shape. The first read loads the stored state, seeding
    /// it through the converter when absent, and recalculates that card in cQuestData. The setter
    /// validates the range and writes through without recalculating.
    /// </summary>
    public int QuestCardCannon
    {
        get {
            if(_questCardCannon == INT_NOT_INITIALIZED)
            {
                _questCardCannon = GetSavedCardState(cQuestData.cCard_Cannon, MPK_QUEST_CARD_STATE_CANNON);
                cQuestData.CalculateCardState(cQuestData.cCard_Cannon);
            }
            return _questCardCannon;
        }
        set {
            // An out-of-range value is reported and leaves both the cache and the stored value
            // unchanged.
            if (IsValidCardUpdation(value))
            {
                _questCardCannon = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_CANNON, _questCardCannon);
            }
        }
    }
    public int QuestCardShield
    {
        get {
            if(_questCardShield == INT_NOT_INITIALIZED)
            {
                _questCardShield = GetSavedCardState(cQuestData.cCard_Shield, MPK_QUEST_CARD_STATE_SHIELD);
                cQuestData.CalculateCardState(cQuestData.cCard_Shield);
            }
            return _questCardShield;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardShield = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_SHIELD, _questCardShield);
            }
        }
    }
    public int QuestCardDozer
    {
        get {
            if (_questCardDozer == INT_NOT_INITIALIZED)
            {
                _questCardDozer = GetSavedCardState(cQuestData.cCard_MegaDozer, MPK_QUEST_CARD_STATE_DOZER);
                cQuestData.CalculateCardState(cQuestData.cCard_MegaDozer);
            }
            return _questCardDozer;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardDozer = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_DOZER, _questCardDozer);
            }
        }
    }
    public int QuestCardTornado
    {
        get {
            if (_questCardTornado == INT_NOT_INITIALIZED)
            {
                _questCardTornado = GetSavedCardState(cQuestData.cCard_Tornado, MPK_QUEST_CARD_STATE_TORNADO);
                cQuestData.CalculateCardState(cQuestData.cCard_Tornado);
            }
            return _questCardTornado;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardTornado = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_TORNADO, _questCardTornado);
            }
        }
    }
    public int QuestCardPigmy
    {
        get {
            if (_questCardPigmy == INT_NOT_INITIALIZED)
            {
                _questCardPigmy = GetSavedCardState(cQuestData.cCard_Pigme, MPK_QUEST_CARD_STATE_PIGMY);
                cQuestData.CalculateCardState(cQuestData.cCard_Pigme);
            }
            return _questCardPigmy;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardPigmy = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_PIGMY, _questCardPigmy);
            }
        }
    }
    public int QuestCardAngryMonkey
    {
        get {
            if (_questCardAngryMonkey == INT_NOT_INITIALIZED)
            {
                _questCardAngryMonkey = GetSavedCardState(cQuestData.cCard_Monkey, MPK_QUEST_CARD_STATE_ANGRY_MONKEY);
                cQuestData.CalculateCardState(cQuestData.cCard_Monkey);
            }
            return _questCardAngryMonkey;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardAngryMonkey = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_ANGRY_MONKEY, _questCardAngryMonkey);
            }
        }
    }
    public int QuestCardFence
    {
        get {
            if (_questCardFence == INT_NOT_INITIALIZED)
            {
                _questCardFence = GetSavedCardState(cQuestData.cCard_Fence, MPK_QUEST_CARD_STATE_FENCE);
                cQuestData.CalculateCardState(cQuestData.cCard_Fence);
            }
            return _questCardFence;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardFence = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_FENCE, _questCardFence);
            }
        }
    }
    public int QuestCardSpirit
    {
        get {
            if (_questCardSpirit == INT_NOT_INITIALIZED)
            {
                _questCardSpirit = GetSavedCardState(cQuestData.cCard_Spirt, MPK_QUEST_CARD_STATE_SPIRIT);
                cQuestData.CalculateCardState(cQuestData.cCard_Spirt);
            }
            return _questCardSpirit;
        }
        set {
            if (IsValidCardUpdation(value))
            {
                _questCardSpirit = value;
                EncPlayerPrefs.SetInt(MPK_QUEST_CARD_STATE_SPIRIT, _questCardSpirit);
            }
        }
    }

    /// <summary>
    /// get saved card state
    /// </summary>
    /// <param name="tierId">Tier ID</param>
    /// <param name="cardSaveKey">Card save key</param>
    /// <returns>int</returns>
    int GetSavedCardState(int tierId, string cardSaveKey)
    {
        // A missing card state is taken from the converter for the given card id and stored at
        // once. The converter is therefore consulted again only if the key is later deleted.
        var value = EncPlayerPrefs.GetInt(cardSaveKey, INT_NOT_SAVED);
        if (value == INT_NOT_SAVED)
        {
            value = cMasterPrefsConverter.GetConvertedQuestCardState(tierId);
            EncPlayerPrefs.SetInt(cardSaveKey, value);
        }
        return value;
    }

    /// <summary>
    /// Is card valid updation
    /// </summary>
    /// <param name="newState">New state</param>
    /// <returns>bool</returns>
    bool IsValidCardUpdation(int newState)
    {
        // 4095 is the largest value with twelve binary digits, and negative values are rejected as
        // well. Either failure is reported with the user id and a stack trace.
        int maxQuestCardState = 4095;
        if (newState < 0 || newState > maxQuestCardState)
        {
            string log = "Error! New quest card state value is invalid";
            log = log + "user's fbId=" + cMasterPrefs.Instance.UserFbId;

            SendErrorLog(gConstants.ErrorCodes.ErrorQuestCardInvalideState, log, true);
            return false;
        }
        return true;
    }

    #endregion 

    #region Achievements
    /// <summary>
    /// Lazy loader. Missing or empty stored JSON seeds the dictionary from
    /// cMasterPrefsConverter.InitializeAchievements and saves it.
    /// </summary>
    Dictionary<int,int> GetAchievements()
    {
        if (_achievements == null)
        {
            var achJson = EncPlayerPrefs.GetString(MPK_ACHIEVEMENTS, string.Empty);
            if (string.IsNullOrEmpty(achJson))
            {
                _achievements = cMasterPrefsConverter.InitializeAchievements();
                SaveAchievements();
            }
            else
            {
                _achievements = JsonConvert.DeserializeObject<Dictionary<int, int>>(achJson);
            }
        }
        return _achievements;
    }

    /// <summary>
    /// Replaces the whole dictionary and saves it.
    /// </summary>
    void SetAchievements(Dictionary<int,int> achDict)
    {
        _achievements = achDict;
        SaveAchievements();
    }
    /// <summary>
    /// Get Achievement
    /// </summary>
    /// <param name="achievementId">Achievement Id</param>
    /// <returns>int</returns>
    public int GetAchievement(int achievementId)
    {
        // Returns -1 for an unknown id. GetAchievements runs first because IsAchievementIdValid
        // reads the _achievements field directly and needs it loaded.
        var achevements = GetAchievements();
        if (IsAchievementIdValid(achievementId))
        {
            return achevements[achievementId];
        }
        else return -1;
    }

    /// <summary>
    /// Set Achievement
    /// </summary>
    /// <param name="achievementId">Achievement Id</param>
    /// <param name="newState">New State</param>
    public void SetAchievement(int achievementId, int newState)
    {
        // Writes only when the state changes. Setting the same value logs a warning, and an
        // unknown id is logged by IsAchievementIdValid and ignored.
        var achievements = GetAchievements();
        if (IsAchievementIdValid(achievementId))
        {
            if (achievements[achievementId] != newState)
            {
                achievements[achievementId] = newState;
                SaveAchievements();
            }
            else
            {
                Debug.LogWarning("Tried to SetAcheivement to same state.");
            }
        }
    }

    /// <summary>
    /// Serializes the field as it is, so the cache must be loaded; an empty result is logged and
    /// nothing is written.
    /// </summary>
    void SaveAchievements()
    {
        var json = JsonConvert.SerializeObject(_achievements);
        if (string.IsNullOrEmpty(json))
        {
            Debug.LogError("Fetal error while trying to save achievements.");
            return;
        }
        EncPlayerPrefs.SetString(MPK_ACHIEVEMENTS, json);
    }

    bool IsAchievementIdValid(int achvId)
    {
        if (_achievements.ContainsKey(achvId)) return true;
        Debug.LogError("AchievementId is invalide :" + achvId + ".");
        return false;
    }
    #endregion

    #region Sale Server Check
    /// <summary>
    /// SaleServerCheck
    /// </summary>
    public int SaleServerCheck
    {
        // Starts at 0 when nothing is stored and saves that default on first read.
        get {
            if(_saleServerCheckValue == INT_NOT_INITIALIZED)
            {
                _saleServerCheckValue = EncPlayerPrefs.GetInt(MPK_SALE_SERVER_CHECK, INT_NOT_SAVED);
                if (_saleServerCheckValue == INT_NOT_SAVED)
                {
                    _saleServerCheckValue = 0;
                    EncPlayerPrefs.SetInt(MPK_SALE_SERVER_CHECK, _saleServerCheckValue);
                }
            }
            return _saleServerCheckValue;
        }
        set {
            _saleServerCheckValue = value;
            EncPlayerPrefs.SetInt(MPK_SALE_SERVER_CHECK, _saleServerCheckValue);
        }
    }
    #endregion

    /// <summary>
    /// Dollars, Coins, SpinTokens, Level, XP and Diamonds all load through
    /// GetMPlayerPrimitiveSavedValue, which fills a missing key from gPlayer.data.
    /// </summary>
    public int Dollars
    {
        get {
            if (_dollars == INT_NOT_INITIALIZED)
            {
                _dollars = GetMPlayerPrimitiveSavedValue(MPK_DOLLARS_COUNT);
            }
            return _dollars;
        }
        set {
            if(value >= 0)
            {
                // Analytics receives the change measured against the cached field: raising 100 to
                // 150 reports 50, and lowering it to 80 reports -20. Negative totals are refused
                // with a logged error.
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.Bucks, value - _dollars);
                _dollars = value;
                EncPlayerPrefs.SetInt(MPK_DOLLARS_COUNT, _dollars);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }
    /// <summary>
    /// Same load and negative check as Dollars, but with no analytics report.
    /// </summary>
    public int Coins
    {
        get {
            if (_coins == INT_NOT_INITIALIZED)
            {
                _coins = GetMPlayerPrimitiveSavedValue(MPK_COINS_COUNT);
            }
            return _coins;
        }
        set {
            if (value >= 0)
            {
                _coins = value;
                EncPlayerPrefs.SetInt(MPK_COINS_COUNT, _coins);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }
    /// <summary>
    /// Negative values are ignored without any log, and a missing key starts at 0.
    /// </summary>
    public int Diamonds
    {
        get
        {
            if (_diamonds == INT_NOT_INITIALIZED)
            {
                _diamonds = GetMPlayerPrimitiveSavedValue(MPK_DIAMONDS_COUNT);
            }
            return _diamonds;
        }
        set
        {
            if (value >= 0)
            {
                _diamonds = value;
                EncPlayerPrefs.SetInt(MPK_DIAMONDS_COUNT, _diamonds);
            }
        }
    }

    /// <summary>
    /// Same as Dollars, reporting the change as spin tokens.
    /// </summary>
    public int SpinTokens
    {
        get {
            if (_spinTokens == INT_NOT_INITIALIZED)
            {
                _spinTokens = GetMPlayerPrimitiveSavedValue(MPK_SPIN_TOKEN_COUNT);
            }
            return _spinTokens;
        }
        set {
            if (value >= 0)
            {
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.SpinTokens, value - _spinTokens);
                _spinTokens = value;
                EncPlayerPrefs.SetInt(MPK_SPIN_TOKEN_COUNT, _spinTokens);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }
    /// <summary>
    /// Gold bars and instant karma start at 0 when missing, with no gPlayer source. Their setters
    /// report the change to analytics as Dollars does.
    /// </summary>
    public int GoldBars
    {
        get {
            if (_goldBars == INT_NOT_INITIALIZED)
            {
                _goldBars = EncPlayerPrefs.GetInt(MPK_GOLD_BARS, INT_NOT_SAVED);
                if (_goldBars == INT_NOT_SAVED)
                {
                    _goldBars = 0;
                    EncPlayerPrefs.SetInt(MPK_GOLD_BARS, _goldBars);
                }
            }
            return _goldBars;
        }
        set {
            if (value >= 0)
            {
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.GoldBars, value - _goldBars);
                _goldBars = value;
                EncPlayerPrefs.SetInt(MPK_GOLD_BARS, _goldBars);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }
    public int InstantKarmaCount
    {
        get {
            if (_instantKarmaCount == INT_NOT_INITIALIZED)
            {
                _instantKarmaCount = EncPlayerPrefs.GetInt(MPK_INSTANT_KARMA_COUNT, INT_NOT_SAVED);
                if (_instantKarmaCount == INT_NOT_SAVED)
                {
                    _instantKarmaCount = 0;
                    EncPlayerPrefs.SetInt(MPK_INSTANT_KARMA_COUNT, _instantKarmaCount);
                }
            }
            return _instantKarmaCount;
        }
        set {
            if (value >= 0)
            {
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.InstantKarma, value - _instantKarmaCount);
                _instantKarmaCount = value;
                EncPlayerPrefs.SetInt(MPK_INSTANT_KARMA_COUNT, _instantKarmaCount);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }
    /// <summary>
    /// Level and XP setters accept any value, including negative ones.
    /// </summary>
    public int Level
    {
        get {
            if(_level == INT_NOT_INITIALIZED)
            {
                _level = GetMPlayerPrimitiveSavedValue(MPK_LEVEL_COUNT);
            }
            return _level;
        }
        set {
            _level = value;
            EncPlayerPrefs.SetInt(MPK_LEVEL_COUNT, _level);
        }
    }
    public int XP
    {
        get {
            if (_xp == INT_NOT_INITIALIZED)
            {
                _xp = GetMPlayerPrimitiveSavedValue(MPK_XP_COUNT);
            }
            return _xp;
        }
        set {
            _xp = value;
            EncPlayerPrefs.SetInt(MPK_XP_COUNT, _xp);
        }
    }
    /// <summary>
    /// Stored as "true" or "false"; a missing key is seeded from gPlayer.data.soundOn. The getter
    /// returns true only for the exact string "true".
    /// </summary>
    public bool AfxSoundOn
    {
        get {
            if(_afxSoundOn == STRING_NOT_INITIALIZED)
            {
                _afxSoundOn = EncPlayerPrefs.GetString(MPK_AFX_SOUND_ON, STRING_NOT_SAVED);
                if(_afxSoundOn == STRING_NOT_SAVED)
                {
                    _afxSoundOn = GetBoolString(gPlayer.data.soundOn);
                    EncPlayerPrefs.SetString(MPK_AFX_SOUND_ON, _afxSoundOn);
                }
            }
            return _afxSoundOn == kStringTrue;
        }
        set {
            _afxSoundOn = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_AFX_SOUND_ON, _afxSoundOn);
        }
    }
    public bool MusicSoundOn
    {
        get {
            if (_musicSoundOn == STRING_NOT_INITIALIZED)
            {
                _musicSoundOn = EncPlayerPrefs.GetString(MPK_MUSIC_SOUND_ON, STRING_NOT_SAVED);
                if (_musicSoundOn == STRING_NOT_SAVED)
                {
                    // The stored music state is copied as a string without going through
                    // GetBoolString, so it reads as on only when it is exactly "true".
                    _musicSoundOn = gPlayer.dataExt.musicState;
                    EncPlayerPrefs.SetString(MPK_MUSIC_SOUND_ON, _musicSoundOn);
                }
            }
            return _musicSoundOn == kStringTrue;
        }
        set {
            _musicSoundOn = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_MUSIC_SOUND_ON, _musicSoundOn);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.data.notificationsOn.
    /// </summary>
    public bool NotificationsOn
    {
        get {
            if (_notificationsOn == STRING_NOT_INITIALIZED)
            {
                _notificationsOn = EncPlayerPrefs.GetString(MPK_NOTIFICATIONS_ON, STRING_NOT_SAVED);
                if (_notificationsOn == STRING_NOT_SAVED)
                {
                    _notificationsOn = GetBoolString(gPlayer.data.notificationsOn);
                    EncPlayerPrefs.SetString(MPK_NOTIFICATIONS_ON, _notificationsOn);
                }
            }
            return _notificationsOn == kStringTrue;
        }
        set {
            _notificationsOn = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_NOTIFICATIONS_ON, _notificationsOn);
        }
    }
    /// <summary>
    /// Starts as on when nothing is stored.
    /// </summary>
    public bool VibrationOn
    {
        get
        {
            if (_vibrationOn == STRING_NOT_INITIALIZED)
            {
                _vibrationOn = EncPlayerPrefs.GetString(MPK_VIBRATION_ON, STRING_NOT_SAVED);
                if (_vibrationOn == STRING_NOT_SAVED)
                {
                    _vibrationOn = GetBoolString(true);
                    EncPlayerPrefs.SetString(MPK_VIBRATION_ON, _vibrationOn);
                }
            }
            return _vibrationOn == kStringTrue;
        }
        set
        {
            _vibrationOn = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_VIBRATION_ON, _vibrationOn);
        }
    }
    
    /// <summary>
    /// Shared loader for int values. A missing key is filled from the matching gPlayer.data field,
    /// or from 0 for diamonds, and saved. An unhandled key logs an error and keeps INT_NOT_SAVED,
    /// so -2 is stored and returned.
    /// </summary>
    int GetMPlayerPrimitiveSavedValue(string prefKey)
    {
        var value = EncPlayerPrefs.GetInt(prefKey, INT_NOT_SAVED);
        if (value == INT_NOT_SAVED)
        {
            switch (prefKey)
            {
                case MPK_DOLLARS_COUNT:
                    value = gPlayer.data.dollars;
                    break;
                case MPK_COINS_COUNT:
                    value = gPlayer.data.coins;
                    break;
                case MPK_SPIN_TOKEN_COUNT:
                    value = gPlayer.data.spinTokens;
                    break;
                case MPK_LEVEL_COUNT:
                    value = gPlayer.data.level;
                    break;
                case MPK_XP_COUNT:
                    value = gPlayer.data.xp;
                    break;
                case MPK_DIAMONDS_COUNT:
                    value = 0;
                    break;
                default:
                    Debug.LogError("Error! Given key is not handled in GetMPlayerPrimitiveSavedValue() yet.");
                    break;
            }
            EncPlayerPrefs.SetInt(prefKey, value);
        }
        return value;
    }
    /// <summary>
    /// A missing key, detected through kStringNotFound, takes the converter's notification data and
    /// saves it, and the setter replaces the object and saves. Changes made to the returned object
    /// are persisted only on the next save.
    /// </summary>
    public mNotificationInfo NotificationInfo
    {
        get {
            if(_notificationInfo == null)
            {
                var json = EncPlayerPrefs.GetString(MPK_NOTIFICATION_DATA, kStringNotFound);
                if (json == kStringNotFound)
                {
                    _notificationInfo = cMasterPrefsConverter.GetConvertedNotification();
                    SaveNotificationData();
                }
                else
                {                   
                    _notificationInfo = JsonConvert.DeserializeObject<mNotificationInfo>(json);
                }
            }
            return _notificationInfo;
        }
        set {
            _notificationInfo = value;
            SaveNotificationData();
        }
    }
    void SaveNotificationData()
    {
        string json = JsonConvert.SerializeObject(_notificationInfo);
        EncPlayerPrefs.SetString(MPK_NOTIFICATION_DATA, json);
    }
    /// <summary>
    /// Float getter compared against the -1 and -2 sentinels; a missing key is seeded from
    /// gPlayer.dataExt.loginDailogShownTime.
    /// </summary>
    public float LoginDailogShownTime
    {
        get {
            if (_loginDailogShownTime == FLOAT_NOT_INITIALIZED)
            {
                _loginDailogShownTime = EncPlayerPrefs.GetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, FLOAT_NOT_SAVED);
                if(_loginDailogShownTime == FLOAT_NOT_SAVED)
                {
                    _loginDailogShownTime = gPlayer.dataExt.loginDailogShownTime;                    
                    EncPlayerPrefs.SetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, _loginDailogShownTime);
                }
            }
            return _loginDailogShownTime;
        }
        set {
            _loginDailogShownTime = value;            
            EncPlayerPrefs.SetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, _loginDailogShownTime);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.dataExt.loginDailogCanceled.
    /// </summary>
    public int LoginDailogCanceled
    {
        get {
            if (_loginDailogCanceled == INT_NOT_INITIALIZED)
            {
                _loginDailogCanceled = EncPlayerPrefs.GetInt(MPK_LOGIN_DIALOG_CANCELED, INT_NOT_SAVED);
                if (_loginDailogCanceled == INT_NOT_SAVED)
                {
                    _loginDailogCanceled = gPlayer.dataExt.loginDailogCanceled;
                    EncPlayerPrefs.SetInt(MPK_LOGIN_DIALOG_CANCELED, _loginDailogCanceled);
                }
            }
            return _loginDailogCanceled;
        }
        set {
            _loginDailogCanceled = value;
            EncPlayerPrefs.SetInt(MPK_LOGIN_DIALOG_CANCELED, _loginDailogCanceled);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.dataExt.coinScore; the setter accepts any value.
    /// </summary>
    public int CoinScore
    {
        get {
            if (_coinScore == INT_NOT_INITIALIZED)
            {
                _coinScore = EncPlayerPrefs.GetInt(MPK_COIN_SCORE, INT_NOT_SAVED);
                if(_coinScore == INT_NOT_SAVED)
                {
                    _coinScore = gPlayer.dataExt.coinScore;
                    EncPlayerPrefs.SetInt(MPK_COIN_SCORE, _coinScore);
                }
            }
            return _coinScore;
        }
        set {
            _coinScore = value;
            EncPlayerPrefs.SetInt(MPK_COIN_SCORE, _coinScore);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.dataExt.tableId. CopyTableItemsToPrefsData treats 0 as
    /// ocean and any other value as jungle.
    /// </summary>
    public int TableId
    {
        get {
            if (_tableId == INT_NOT_INITIALIZED)
            {
                _tableId = EncPlayerPrefs.GetInt(MPK_TABLE_ID, INT_NOT_SAVED);
                if (_tableId == INT_NOT_SAVED)
                {
                    _tableId = gPlayer.dataExt.tableId;
                    EncPlayerPrefs.SetInt(MPK_TABLE_ID, _tableId);
                }
            }
            return _tableId;
        }
        set {
            _tableId = value;
            EncPlayerPrefs.SetInt(MPK_TABLE_ID, _tableId);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.dataExt.prizeDropperCoins.
    /// </summary>
    public int PrizeDropperCoins
    {
        get {
            if(_prizeDropperCoins == INT_NOT_INITIALIZED)
            {
                _prizeDropperCoins = EncPlayerPrefs.GetInt(MPK_PRIZE_DROPPER_COINS, INT_NOT_SAVED);
                if (_prizeDropperCoins == INT_NOT_SAVED)
                {
                    _prizeDropperCoins = gPlayer.dataExt.prizeDropperCoins;
                    EncPlayerPrefs.SetInt(MPK_PRIZE_DROPPER_COINS, _prizeDropperCoins);
                }
            }
            return _prizeDropperCoins;
        }
        set {
            _prizeDropperCoins = value;
            EncPlayerPrefs.SetInt(MPK_PRIZE_DROPPER_COINS, _prizeDropperCoins);
        }
    }
    /// <summary>
    /// Missing key is seeded from gPlayer.dataExt.totalPrizesForOceanTable.
    /// </summary>
    public int TotalPrizesOceanTable
    {
        get {
            if(_totalPrizesOceanTable == INT_NOT_INITIALIZED)
            {
                _totalPrizesOceanTable = EncPlayerPrefs.GetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, INT_NOT_SAVED);
                if (_totalPrizesOceanTable == INT_NOT_SAVED)
                {
                    _totalPrizesOceanTable = gPlayer.dataExt.totalPrizesForOceanTable;
                    EncPlayerPrefs.SetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, _totalPrizesOceanTable);
                }
            }
            return _totalPrizesOceanTable;
        }
        set {
            _totalPrizesOceanTable = value;
            EncPlayerPrefs.SetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, _totalPrizesOceanTable);
        }
    }
    /// <summary>
    /// On first use with nothing stored, the stamp is set to the current converted time minus
    /// 172800 and saved, so it starts earlier than now.
    /// </summary>
    public int VideoForPotionTimeStamp
    {
        get
        {            
            if (_videoForPotionTimeStampValue == INT_NOT_INITIALIZED)
            {
                _videoForPotionTimeStampValue = EncPlayerPrefs.GetInt(MPK_VIDEO_FOR_POTION_TIMESTAMP, INT_NOT_SAVED);
                if (_videoForPotionTimeStampValue == INT_NOT_SAVED)
                {
                    _videoForPotionTimeStampValue = cUtils.ConvertFromTimeToUnix(DateTime.Now) - 172800;
                    EncPlayerPrefs.SetInt(MPK_VIDEO_FOR_POTION_TIMESTAMP, _videoForPotionTimeStampValue);
                }
            }
            return _videoForPotionTimeStampValue;
        }
        set
        {
            _videoForPotionTimeStampValue = value;
            EncPlayerPrefs.SetInt(MPK_VIDEO_FOR_POTION_TIMESTAMP, _videoForPotionTimeStampValue);
        }
    }
    /// <summary>
    /// Seeded from gPlayer.dataExt.userId, or an empty string when dataExt is null. Either value is
    /// saved, so later reads do not consult gPlayer again. SetStateFromServerJson compares incoming
    /// data against this id.
    /// </summary>
    public string UserFbId
    {
        get
        {            
            if (_userFbId == STRING_NOT_INITIALIZED)
            {
                _userFbId = EncPlayerPrefs.GetString(MPK_USER_FB_ID, STRING_NOT_SAVED);
                if (_userFbId == STRING_NOT_SAVED)
                {
					if (gPlayer.dataExt != null)
					{
						_userFbId = gPlayer.dataExt.userId;                       
					}
					else
                    {
						_userFbId = string.Empty;						
					}

					EncPlayerPrefs.SetString(MPK_USER_FB_ID, _userFbId);
				}
            }
            return _userFbId;
        }
        set
        {
            // Logs the previous id before it is replaced.
            Debug.Log("_userFbId: " + _userFbId);
            _userFbId = value;
            EncPlayerPrefs.SetString(MPK_USER_FB_ID, _userFbId);
        }
    }
    /// <summary>
    /// A free-form string seeded from gPlayer.dataExt.appReviewed, or kStringNotFound when dataExt
    /// is null. Only kAppReviewed counts as accepted.
    /// </summary>
    public string AppReviewed
    {
        get {
            if (_appReviewed == STRING_NOT_INITIALIZED)
            {
                _appReviewed = EncPlayerPrefs.GetString(MPK_APP_REVIEWED, STRING_NOT_SAVED);
                if (_appReviewed == STRING_NOT_SAVED)
                {
                    if(gPlayer.dataExt != null)
                    {
                        _appReviewed = gPlayer.dataExt.appReviewed;
                    }
                    else
                    {
                        _appReviewed = kStringNotFound;
                    }
                    EncPlayerPrefs.SetString(MPK_APP_REVIEWED, _appReviewed);
                }
            }
            return _appReviewed;
        }
        set {
            _appReviewed = value;
            EncPlayerPrefs.SetString(MPK_APP_REVIEWED, _appReviewed);
        }
    }
    /// <summary>
    /// True only when AppReviewed is exactly kAppReviewed.
    /// </summary>
    public bool IsReviewDialogAccepted()
    {
        return AppReviewed == kAppReviewed;
    }   
    public void SetReviewDialogAccepted()
    {
        AppReviewed = kAppReviewed;
    }

    /// <summary>
    /// Defaults to false when gPlayer.dataExt is null; otherwise it is seeded from that object's
    /// paidUserEventSent.
    /// </summary>
    public bool PaidUserEventSent
    {
        get {
            if(_paidUserEventSent == STRING_NOT_INITIALIZED)
            {
                _paidUserEventSent = EncPlayerPrefs.GetString(MPK_PAID_USER_EVENT_SENT, STRING_NOT_SAVED);
                if(_paidUserEventSent == STRING_NOT_SAVED)
                {
                    bool isPaidUserEventSent = false;
                    if (gPlayer.dataExt != null) isPaidUserEventSent = gPlayer.dataExt.paidUserEventSent;
                    _paidUserEventSent = GetBoolString(isPaidUserEventSent);
                    EncPlayerPrefs.SetString(MPK_PAID_USER_EVENT_SENT, _paidUserEventSent);
                }
            }
            return _paidUserEventSent == kStringTrue;
        }
        set {
            _paidUserEventSent = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_PAID_USER_EVENT_SENT, _paidUserEventSent);
        }
    }

    /// <summary>
    /// Two-entry array seeded from gPlayer.dataExt2.karmaTypes[0] and [1] when nothing is stored;
    /// stored JSON is parsed by DeserialiseToIntArray. Changes to elements of the returned array
    /// are not saved until the setter is used.
    /// </summary>
    public int[] TablesSelectedkarmaTypes
    {
        get
        {            
            if (_tablesSelectedkarmaTypes == null)
            {
                var karmaTypesJson = EncPlayerPrefs.GetString(MPK_TABLES_SELECTED_KARMA_TYPES, string.Empty);
                if (string.IsNullOrEmpty(karmaTypesJson))
                {
                    _tablesSelectedkarmaTypes = new int[2];
                    _tablesSelectedkarmaTypes[0] = gPlayer.dataExt2.karmaTypes[0];
                    _tablesSelectedkarmaTypes[1] = gPlayer.dataExt2.karmaTypes[1];
					SaveTablesSelectedKarmaTypes();
				}
                else
                {           
                    _tablesSelectedkarmaTypes = DeserialiseToIntArray(karmaTypesJson);
                }
            }
            return _tablesSelectedkarmaTypes;
        }
        set
        {
            _tablesSelectedkarmaTypes = value;
            SaveTablesSelectedKarmaTypes();
        }     
    }

	void SaveTablesSelectedKarmaTypes()	
	{
		var json = JsonConvert.SerializeObject(_tablesSelectedkarmaTypes);
		EncPlayerPrefs.SetString(MPK_TABLES_SELECTED_KARMA_TYPES, json);
	}

	/// <summary>
	/// Float counterpart of TablesSelectedkarmaTypes, seeded from gPlayer.dataExt2.karmaFills and
	/// parsed by DeserialiseToFloatArray.
	/// </summary>
	public float[] TablesSelectedkarmaFills
    {
        get
        {
            if (_tablesSelectedkarmaFills == null)
            {
                var karmaFillsJson = EncPlayerPrefs.GetString(MPK_TABLES_SELECTED_KARMA_FILLS, string.Empty);
                if (string.IsNullOrEmpty(karmaFillsJson))
                {
                    _tablesSelectedkarmaFills = new float[2];
                    _tablesSelectedkarmaFills[0] = gPlayer.dataExt2.karmaFills[0];
                    _tablesSelectedkarmaFills[1] = gPlayer.dataExt2.karmaFills[1];
					SaveTablesSelectedKarmaFills();
				}
                else
                {                   
                    _tablesSelectedkarmaFills = DeserialiseToFloatArray(karmaFillsJson);
                }
            }
            return _tablesSelectedkarmaFills;
        }
        set
        {
            _tablesSelectedkarmaFills = value;
			SaveTablesSelectedKarmaFills();
		}
    }

	void SaveTablesSelectedKarmaFills()
	{
		var json = JsonConvert.SerializeObject(_tablesSelectedkarmaFills);
		EncPlayerPrefs.SetString(MPK_TABLES_SELECTED_KARMA_FILLS, json);
	}
	/// <summary>
	/// Missing key is seeded from gPlayer.dataExt2.userLikedUsOnFb.
	/// </summary>
	public bool UserLikedUsOnFb
    {
        get {
            if (_userLikedUsOnFb == STRING_NOT_INITIALIZED)
            {
                _userLikedUsOnFb = EncPlayerPrefs.GetString(MPK_USER_LIKED_US_FB, STRING_NOT_SAVED);
                if (_userLikedUsOnFb == STRING_NOT_SAVED)
                {
                    _userLikedUsOnFb = GetBoolString(gPlayer.dataExt2.userLikedUsOnFb);
                    EncPlayerPrefs.SetString(MPK_USER_LIKED_US_FB, _userLikedUsOnFb);
                }
            }
            return _userLikedUsOnFb == kStringTrue;
        }
        set {
            _userLikedUsOnFb = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_USER_LIKED_US_FB, _userLikedUsOnFb);
        }
    }

    /// <summary>
    /// Defaults to false and saves that default on first read.
    /// </summary>
    public bool ShouldShowEventRewardBtn
    {
        get {
            if(_shuoldShowEventAwardBtn == STRING_NOT_INITIALIZED)
            {
                _shuoldShowEventAwardBtn = EncPlayerPrefs.GetString(MPK_SHOULD_SHOW_EVENT_BTN, STRING_NOT_SAVED);
                if (_shuoldShowEventAwardBtn == STRING_NOT_SAVED)
                {
                    _shuoldShowEventAwardBtn = GetBoolString(false);
                    EncPlayerPrefs.SetString(MPK_SHOULD_SHOW_EVENT_BTN, _shuoldShowEventAwardBtn);
                }
            }
            return _shuoldShowEventAwardBtn == kStringTrue;
        }
        set {
            _shuoldShowEventAwardBtn = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_SHOULD_SHOW_EVENT_BTN, _shuoldShowEventAwardBtn);
        }
    }

    /// <summary>
    /// Returns "0" when nothing is stored, without saving it, so the key stays absent until the
    /// setter runs.
    /// </summary>
    public string OldUserDeviceToken
    {
        get {
            if(_oldUserDeviceToken == STRING_NOT_INITIALIZED)
            {
                _oldUserDeviceToken = EncPlayerPrefs.GetString(MPK_OLD_USER_DEVICE_TOKEN, kDeviceTokenDefault);
            }
            return _oldUserDeviceToken;
        }
        set {
            _oldUserDeviceToken = value;
            EncPlayerPrefs.SetString(MPK_OLD_USER_DEVICE_TOKEN, _oldUserDeviceToken);
        }
    }

    /// <summary>
    /// Private; reached through GetNextPrize and SetNextPrize. A missing key becomes an empty
    /// dictionary that is saved at once.
    /// </summary>
    Dictionary<int,mNextPrize> NextPrizes
    {
        get
        {
            if (_nextPrizes == null)
            {
                var json = EncPlayerPrefs.GetString(MPK_NEXT_PRIZES, STRING_NOT_SAVED);
                if (json == STRING_NOT_SAVED)
                {
                    _nextPrizes = new Dictionary<int, mNextPrize>();
                    SaveNextPrizes();
                }
                else
                {
                    _nextPrizes = JsonConvert.DeserializeObject<Dictionary<int, mNextPrize>>(json);
                }
            }
            return _nextPrizes;
        }
        set
        {
            _nextPrizes = value;
            SaveNextPrizes();
        }
    }
    /// <summary>
    /// Returns null when no prize is recorded for the table.
    /// </summary>
    public mNextPrize GetNextPrize(int tableId)
    {
        if (NextPrizes.ContainsKey(tableId))
        {
            return NextPrizes[tableId];
        }
        return null;
    }
    /// <summary>
    /// Adds or replaces the table's entry and saves the whole dictionary.
    /// </summary>
    public void SetNextPrize(int tableId,mNextPrize prize)
    {
        NextPrizes[tableId] = prize;
        SaveNextPrizes();
    }
    void SaveNextPrizes()
    {
        var json = JsonConvert.SerializeObject(_nextPrizes);
        EncPlayerPrefs.SetString(MPK_NEXT_PRIZES, json);
    }   
    /// <summary>
    /// Missing key starts at INT_NON_TOTURIAL_SHOWN (0) and is saved.
    /// </summary>
    public int TutorialInfo
    {
        get {
            if(_tutorialInfo == INT_NOT_INITIALIZED)
            {
                _tutorialInfo = EncPlayerPrefs.GetInt(MPK_TUTORIAL_INFO, INT_NOT_SAVED);
                if(_tutorialInfo == INT_NOT_SAVED)
                {
                    _tutorialInfo = INT_NON_TOTURIAL_SHOWN;
                    EncPlayerPrefs.SetInt(MPK_TUTORIAL_INFO, _tutorialInfo);
                }
            }
            return _tutorialInfo;
        }
        set {
            _tutorialInfo = value;
            EncPlayerPrefs.SetInt(MPK_TUTORIAL_INFO, _tutorialInfo);
        }
    }
    /// <summary>
    /// Table 0 reads the ocean flag and any other id reads the jungle flag; SetHudPrizeVisible
    /// follows the same split.
    /// </summary>
    public bool GetHudPrizeVisible(int tableId)
    {
        if(tableId == 0)
        {
            return Instance.OceanHudPrizeVisible;
        }
        else
        {
            return Instance.JungleHudPrizeVisible;
        }
    }
    public void SetHudPrizeVisible(int tableId,bool val)
    {
        if(tableId == 0)
        {
            Instance.OceanHudPrizeVisible = val;
        }
        else
        {
            Instance.JungleHudPrizeVisible = val;
        }
    }
    /// <summary>
    /// Defaults to "false". A stored value equal to that default, including a missing key, is
    /// written back, which creates the key on first read.
    /// </summary>
    bool OceanHudPrizeVisible
    {
        get {
            if(_oceanHudPrizeVisible == STRING_NOT_INITIALIZED)
            {
                var sDefault = GetBoolString(false);
                _oceanHudPrizeVisible = EncPlayerPrefs.GetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, sDefault);
                if (_oceanHudPrizeVisible == sDefault)
                {                    
                    EncPlayerPrefs.SetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, _oceanHudPrizeVisible);
                }
            }
            return _oceanHudPrizeVisible == kStringTrue;
        }
        set {
            _oceanHudPrizeVisible = GetBoolString(value);            
            EncPlayerPrefs.SetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, _oceanHudPrizeVisible);
        }
    }
    bool JungleHudPrizeVisible
    {
        get {
            if (_jungleHudPrizeVisible == STRING_NOT_INITIALIZED)
            {
                var sDefault = GetBoolString(false);
                _jungleHudPrizeVisible = EncPlayerPrefs.GetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, sDefault);
                if (_jungleHudPrizeVisible == sDefault)
                {
                    EncPlayerPrefs.SetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, _jungleHudPrizeVisible);
                }
            }
            return _jungleHudPrizeVisible == kStringTrue;
        }
        set {
            _jungleHudPrizeVisible = GetBoolString(value);
            EncPlayerPrefs.SetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, _jungleHudPrizeVisible);
        }
    }
    /// <summary>
    /// Stored as the int produced by cUtils.ConvertFromTimeToUnix. When it is missing, the first
    /// read records the current time, so the returned DateTime is that moment until the setter
    /// changes it.
    /// </summary>
    public DateTime NextAwardTimeStamp
    {
        get
        {
            if (_lastTimePlayedTimeStamp == INT_NOT_INITIALIZED)
            {
                _lastTimePlayedTimeStamp = EncPlayerPrefs.GetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, INT_NOT_SAVED);
                if (_lastTimePlayedTimeStamp == INT_NOT_SAVED)
                {   
                    _lastTimePlayedTimeStamp = cUtils.ConvertFromTimeToUnix(DateTime.Now);
                    EncPlayerPrefs.SetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, _lastTimePlayedTimeStamp);
                }
            }
            return cUtils.ConvertFromUnixToTime(_lastTimePlayedTimeStamp);
        }
        set
        {
            _lastTimePlayedTimeStamp = cUtils.ConvertFromTimeToUnix(value);
            EncPlayerPrefs.SetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, _lastTimePlayedTimeStamp);
        }
    }
    /// <summary>
    /// Starts at 0 when missing and saves that default.
    /// </summary>
    public int ConsectivePlayDays
    {
        get
        {
            if (_consectivePlayDays == INT_NOT_INITIALIZED)
            {
                _consectivePlayDays = EncPlayerPrefs.GetInt(MPK_CONSECTIVE_PLAY_DAYS, INT_NOT_SAVED);
                if (_consectivePlayDays == INT_NOT_SAVED)
                {
                    _consectivePlayDays = 0;
                    EncPlayerPrefs.SetInt(MPK_CONSECTIVE_PLAY_DAYS, _consectivePlayDays);
                }
            }
            return _consectivePlayDays;
        }
        set
        {
            // Counts wrap after 5: setting 6 stores 1. Values of 5 or less, including negative
            // ones, are stored as given.
            if (value > 5)
            {
                value = 1;
            }
            _consectivePlayDays = value;
            EncPlayerPrefs.SetInt(MPK_CONSECTIVE_PLAY_DAYS, _consectivePlayDays);
        }
    }

    #region Error Log
    /// <summary>
    /// Logs locally, optionally appends the current stack trace, and sends the error code and text
    /// to the server through cServerController's singleton.
    /// </summary>
    void SendErrorLog(gConstants.ErrorCodes errorCode,string log,bool appendStackTrace)
    {
        Debug.LogError("errorCode:" + errorCode + ", Discription:" + log);
		if (appendStackTrace)
		{
			log = log + "\n STACK::: " + StackTraceUtility.ExtractStackTrace();
		}
		Singleton<cServerController>.Instance.SendBadData(errorCode, log);
	}
	#endregion
	#region Other helper methods
	/// <summary>
	/// Produces the only two strings written for bool-backed values; getters compare against
	/// kStringTrue.
	/// </summary>
	string GetBoolString(bool val)
    {
        return val ? kStringTrue : kStringFalse;
    }    
	#endregion

	#region Other prefs
	/// <summary>
	/// A missing key creates an empty list and saves it. The list instance is shared, and
	/// UpdateAwardedIAPS is the path that both changes and saves it.
	/// </summary>
	public List<MSIAPDetail> NonAwardedIAPS
    {
        get {
            if(_nonAwardedIAPS == null)
            {
                var json = EncPlayerPrefs.GetString(MPK_NON_AWARDED_IAPS, STRING_NOT_SAVED);
                if(json == STRING_NOT_SAVED)
                {
                    _nonAwardedIAPS = new List<MSIAPDetail>();
                    SaveNonAwardedIAPS();
                }
                else
                {                
                    _nonAwardedIAPS = JsonConvert.DeserializeObject<List<MSIAPDetail>>(json);
                }
            }
            return _nonAwardedIAPS;
        }
    }

    /// <summary>
    /// tRemove removes an existing entry; every other UpdationType adds one. Removing an absent
    /// entry or adding a duplicate (judged by List.Contains, which uses MSIAPDetail's Equals) is
    /// logged and returns false without saving. Otherwise the list is saved and true is returned.
    /// </summary>
    public bool UpdateAwardedIAPS(MSIAPDetail model, UpdationType type)
    {
        bool isValid = true;
        if (type == UpdationType.tRemove)
        {
            if (NonAwardedIAPS.Contains(model))
            {
                NonAwardedIAPS.Remove(model);
            }
            else
            {
                Debug.LogError("Tried to remove IAP whice was not present.");
                isValid = false;
            }
        }
        else
        {
            if (NonAwardedIAPS.Contains(model))
            {
                Debug.LogError("Duplicate entry of IAP.");
                isValid = false;
            }
            else
            {
				NonAwardedIAPS.Add(model);               
            }
        }
		if (isValid) SaveNonAwardedIAPS();
		return isValid;
    }

	/// <summary>
	/// Reads the field directly, so the list must already be loaded through NonAwardedIAPS.
	/// </summary>
	public void SaveNonAwardedIAPS()
	{
		Debug.Log("Non Awarded IAPs items: " + _nonAwardedIAPS.Count);
		var json = JsonConvert.SerializeObject(_nonAwardedIAPS);
		EncPlayerPrefs.SetString(MPK_NON_AWARDED_IAPS, json);
	}

    /// <summary>
    /// Empty when nothing is stored; that default is not saved.
    /// </summary>
    public string FallBackUrl
    {
        get {
            if(_fallbackUrl == STRING_NOT_INITIALIZED)
            {
                _fallbackUrl = EncPlayerPrefs.GetString(MPK_FALLBACK_URL, string.Empty);
            }
            return _fallbackUrl;
        }
        set {
            _fallbackUrl = value;
            EncPlayerPrefs.SetString(MPK_FALLBACK_URL, _fallbackUrl);
        }
    }

	/// <summary>
	/// Defaults to false and saves that default on first read.
	/// </summary>
	public bool PromoClickedOnce
	{
		get
		{
			if (_promoClickedOnce == STRING_NOT_INITIALIZED)
			{
				_promoClickedOnce = EncPlayerPrefs.GetString(MPK_PROMO_CLICKED_ONCE, STRING_NOT_SAVED);
				if (_promoClickedOnce == STRING_NOT_SAVED)
				{
					_promoClickedOnce = GetBoolString(false);
					EncPlayerPrefs.SetString(MPK_PROMO_CLICKED_ONCE, _promoClickedOnce);
				}
			}
			return _promoClickedOnce == kStringTrue;
		}
		set
		{
			_promoClickedOnce = GetBoolString(value);
			EncPlayerPrefs.SetString(MPK_PROMO_CLICKED_ONCE, _promoClickedOnce);
		}
	}

	/// <summary>
	/// Returns null when nothing was saved, so callers must handle null. The setter stores the
	/// list's JSON.
	/// </summary>
	public IList<int> AdNetworkProritiesSaved
    {
        get
        {
            if (_adNetworkProritiesSaved == null)
            {
                var json = EncPlayerPrefs.GetString(MPK_ADNETWORK_PRIORITIES_SAVED, STRING_NOT_SAVED);
                if (json != STRING_NOT_SAVED)
                {
                    _adNetworkProritiesSaved = JsonConvert.DeserializeObject<IList<int>>(json);                    
                }
            }
            return _adNetworkProritiesSaved;
        }
        set
        {
            _adNetworkProritiesSaved = value;
			var json = JsonConvert.SerializeObject(_adNetworkProritiesSaved);
			EncPlayerPrefs.SetString(MPK_ADNETWORK_PRIORITIES_SAVED, json);
		}
    }

    /// <summary>
    /// A missing key yields an empty string and saves it. SetStateFromServerJson replaces the value
    /// only when the server sends this key.
    /// </summary>
    public string EventsServerDates
    {
        get {
            if(_eventsServerDates == STRING_NOT_INITIALIZED)
            {
                _eventsServerDates = EncPlayerPrefs.GetString(MPK_EVENTS_SERVER_KEYS, STRING_NOT_SAVED);
                if(_eventsServerDates == STRING_NOT_SAVED)
                {
                    _eventsServerDates = string.Empty;
                    EncPlayerPrefs.SetString(MPK_EVENTS_SERVER_KEYS, _eventsServerDates);
                }
            }
            return _eventsServerDates;
        }
        set {
            _eventsServerDates = value;
            EncPlayerPrefs.SetString(MPK_EVENTS_SERVER_KEYS, _eventsServerDates);
        }
    }

    /// <summary>
    /// The first read with nothing stored records the current converted time and saves it, so the
    /// value marks that first read until the setter or server data replaces it.
    /// </summary>
    public int StarterPackFirstTimeStamp
    {
        get
        {
            if (_starterPackFirstTimeStampValue == INT_NOT_INITIALIZED)
            {
                _starterPackFirstTimeStampValue = EncPlayerPrefs.GetInt(MPK_STARTERPACK_FIRST_TIMESTAMP, INT_NOT_SAVED);
                if (_starterPackFirstTimeStampValue == INT_NOT_SAVED)
                {
                    _starterPackFirstTimeStampValue =  cUtils.ConvertFromTimeToUnix(DateTime.Now);
                    EncPlayerPrefs.SetInt(MPK_STARTERPACK_FIRST_TIMESTAMP, _starterPackFirstTimeStampValue);
                }
            }
            return _starterPackFirstTimeStampValue;
        }
        set
        {
            _starterPackFirstTimeStampValue = value;
            EncPlayerPrefs.SetInt(MPK_STARTERPACK_FIRST_TIMESTAMP, _starterPackFirstTimeStampValue);
        }
    }

	/// <summary>
	/// Defaults to false and saves that default on first read.
	/// </summary>
	public bool ShowStarterPack
	{
		get
		{
			if (_showStarterPack == STRING_NOT_INITIALIZED)
			{
				_showStarterPack = EncPlayerPrefs.GetString(MPK_SHOW_STARTER_PACK, STRING_NOT_SAVED);
				if (_showStarterPack == STRING_NOT_SAVED)
				{
					_showStarterPack = GetBoolString(false);
					EncPlayerPrefs.SetString(MPK_SHOW_STARTER_PACK, _showStarterPack);
				}
			}
			return _showStarterPack == kStringTrue;
		}
		set
		{
			_showStarterPack = GetBoolString(value);
			EncPlayerPrefs.SetString(MPK_SHOW_STARTER_PACK, _showStarterPack);
		}
	}

	#endregion

	#region Json array helpers
	/// <summary>
	/// Parses a JSON array with fastJSON into a List&lt;object&gt; and converts each element with
	/// int.Parse on its text, so "[2,0]" gives {2, 0}. Input that is not a JSON array makes the
	/// cast give null, and the ToArray call then throws.
	/// </summary>
	int[] DeserialiseToIntArray(string json)
	{
		var deserialised = fastJSON.JSON.Instance.Parse(json) as List<object>;
		var objectArray = deserialised.ToArray();
		int[] result = new int[objectArray.Length];
		for(int i=0;i<objectArray.Length;i++)
		{
			result[i] = int.Parse(objectArray[i].ToString());
		}
		return result;
	}
	/// <summary>
	/// Same as DeserialiseToIntArray, but converts each element with float.Parse, which uses the
	/// current culture's number format.
	/// </summary>
	float[] DeserialiseToFloatArray(string json)
	{
		var deserialised = fastJSON.JSON.Instance.Parse(json) as List<object>;
		var objectArray = deserialised.ToArray();
		float[] result = new float[objectArray.Length];
		for (int i = 0; i<objectArray.Length; i++)
		{
			result[i] = float.Parse(objectArray[i].ToString());
		}
		return result;
	}
	#endregion
}
