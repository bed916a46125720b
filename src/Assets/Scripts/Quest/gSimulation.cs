using System.Collections.Generic;
using UnityEngine;

// Globals of the running game: build settings, table geometry, session flags.
public static class gSimulation
{
	public enum Platform
	{
		iOS,
		Google,
		Amazon,
		WP8
	}

	// build
	public static Platform platform = Platform.Google;
	public static string releaseVersion = "1.0.0";
	public static bool isDevelopmentBuild = false;
	public static string googleKey = "GOOGLE_PLAY_LICENSE_KEY";

	// dozer (z positions on the table, speeds in units per tick)
	public static float dozerMinPos = -1.0f;
	public static float dozerMaxPos = 0.0f;
	public static float dozerSpeed = 0.02f;
	public static float dozerSpeedFast = 0.03f;
	public static float dozerBackSpeed = 0.02f;
	public static float megaDozerSpeed = 0.04f;
	public static float megaKarmaLevelUnit = 0.3f;	// extra push for each karma step (min, mid, max)
	public static float megaUpgradeUnit = 0.1f;		// extra push for each upgrade level

	// tap drop zone (behind the dozer)
	public static float dropMinX = -4.2f;
	public static float dropMaxX = -1.5f;
	public static float dropMinZ = -3.5f;
	public static float dropMaxZ = -2.0f;
	public static float dropZAllowedOffset = 0.5f;
	public static float dropY = 1.5f;
	public static float dropThumbOffsetY = 0.5f;
	public static float dropThumbOffset = 0.4f;

	// powers
	public static float quakePulseInterval = 1.0f;
	public static bool collectPortalCoins = false;

	// coin regen and tap limiter
	public static int regenTimer = 30;
	public static float regenTimerLastUpdateStamp = 0;
	public static int limiterCount = 5;
	public static int limiterMode = 1;

	// coins and prizes lying on each table
	public static List<mTableInstance> tableItems_Ocean = new List<mTableInstance>();
	/// <summary>
	/// Static, so the coins and prizes on each table outlive scene changes.
	/// </summary>
	public static List<mTableInstance> tableItems_Jungle = new List<mTableInstance>();

	// menus and quests
	public static bool isMenuOpened = false;
	public static bool isMenuRedirected = false;
	/// <summary>
	/// cQuest.OnOpen opens the card of currentQuestIsland and then clears this.
	/// </summary>
	public static bool isRedirectedToQuest = false;
	public static bool taphereShown = false;
	/// <summary>
	/// 0 means no island. eQuestIslandClick sets 1 to 10, which cQuest.OpenCard maps back to cards.
	/// </summary>
	public static int currentQuestIsland = 0;
	/// <summary>
	/// Holds a cQuestData card id. OpenMainMenu restores currentTier from previousTier.
	/// </summary>
	public static int currentTier = 1;
	public static int previousTier = 1;

	// leaderboards
	public static float leaderboardTick = 60f;
	public static bool isScoreSubmittedOnce = false;

	// facebook user
	public static Texture2D fbImage = null;
	public static string fbUserName = null;

	// shop: the two extra items of the bundle being bought
	public static mBundleItems[] bundleItemsInBuyQueue = null;
}
