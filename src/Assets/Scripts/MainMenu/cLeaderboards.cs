/*
 * Routes leaderboard and achievement calls to the one game service, Google, Amazon or iOS, that
 * matches gSimulation.platform, and keeps a per-id achievement state in cMasterPrefs. The
 * Validate* methods compare player stats with thresholds, set matching ids to state 1 and try to
 * submit each one at once. Only one submission runs at a time, guarded by
 * submitAchievementInProgress. The success callback stores state 2 and rescans, so queued ids go
 * out one after another. Tick drives the periodic work: it reports the score once, then scans ids
 * 0 to 43 for any still waiting at state 1.
 */
using UnityEngine;

public static class cLeaderboards
{
	/// <summary>
	/// True while one unlock request is waiting for its result. While set, the scan loop stops and
	/// CheckForSingleAchievement does nothing. It is cleared by either callback, or inside
	/// SubmitAchievement when no request is sent.
	/// </summary>
	public static bool submitAchievementInProgress;
	/// <summary>
	/// Initialize assigns only the field that matches the current platform and leaves the others
	/// null, so every dispatch below checks the platform before using one.
	/// </summary>
	public static cGameServiceGoogle cGameServiceGoogle_;
	public static cGameServiceAmazon cGameServiceAmazon_;
	public static cGameServiceIOS cGameServiceIOS_;
	/// <summary>
	/// Time.time of the last periodic run. Setting it in Initialize delays the first run by
	/// gSimulation.leaderboardTick seconds.
	/// </summary>
	public static float tickStamp = 0f;

	/// <summary>
	/// Needs a GameObject named "GameServices" that carries the component for the current platform.
	/// Google and Amazon get their Initialize call here, while the iOS component is only looked up.
	/// </summary>
	public static void Initialize ()
	{
		GameObject gameServiceRoot = GameObject.Find ("GameServices");
		if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_ = gameServiceRoot.GetComponent<cGameServiceGoogle> ();
			cGameServiceGoogle_.Initialize ();
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			cGameServiceAmazon_ = gameServiceRoot.GetComponent<cGameServiceAmazon> ();
			cGameServiceAmazon_.Initialize ();
		} else if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_ = gameServiceRoot.GetComponent<cGameServiceIOS> ();
		}
		tickStamp = Time.time;
	}

	/// <summary>
	/// Only Google and iOS are handled; on Amazon this does nothing.
	/// </summary>
	public static void Authenticate ()
	{
		if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_.Authenticate ();
		} else if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_.Authenticate ();
		}
	}

	public static void ShowLeaderboard ()
	{
		if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_.ShowLeaderboard ();
		} else if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_.ShowLeaderboard ();
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			cGameServiceAmazon_.ShowLeaderboard ();
		}
	}

	public static void ShowAchievements ()
	{
		if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_.ShowAchievements ();
		} else if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_.ShowAchievements ();
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			cGameServiceAmazon_.ShowAchievements ();
		}
	}

	/// <summary>
	/// Submits CoinScore, not the coin balance, and skips any score of zero or below.
	/// </summary>
	public static void ReportScore ()
	{
		int coins = cMasterPrefs.Instance.CoinScore;
		if (coins <= 0) return;
		if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_.ReportScore (coins);
		} else if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_.ReportScore (coins);
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			cGameServiceAmazon_.ReportScore (coins);
		}
	}

	public static void UnlockAchievement (int id)
	{
		if (gSimulation.platform == gSimulation.Platform.Google) {
			cGameServiceGoogle_.UnlockAchievement (id);
		} else if (gSimulation.platform == gSimulation.Platform.iOS) {
			cGameServiceIOS_.UnlockAchievement (id);
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			cGameServiceAmazon_.UnlockAchievement (id);
		}
	}

	/// <summary>
	/// Called when a platform unlock succeeds. A negative id skips the state change. The flag must
	/// be cleared before CheckForAchievements, or the scan would return at once and the next id in
	/// state 1 would wait for a later tick.
	/// </summary>
	public static void unlockAchievementSucceededEvent (int id)
	{
		if (id >= 0) {
			MarkProcessed (id);
		}
		submitAchievementInProgress = false;
		CheckForAchievements ();
	}

	/// <summary>
	/// The id stays in state 1, so a later scan retries it.
	/// </summary>
	public static void unlockAchievementFailedEvent ()
	{
		submitAchievementInProgress = false;
	}

	/// <summary>
	/// Runs only when strictly more than leaderboardTick seconds have passed. For example, with a
	/// tick of 30, tickStamp 100 and now 130.5, the gap is 30.5, so it processes and moves
	/// tickStamp to 130.5.
	/// </summary>
	public static void Tick ()
	{
		float now = Time.time;

		if (now - tickStamp > gSimulation.leaderboardTick) {
			tickStamp = now;
			ProcessLeaderboard ();
		}
	}

	private static void ProcessLeaderboard ()
	{
		// The flag is set even when ReportScore returned early on a zero score.
		if (!gSimulation.isScoreSubmittedOnce) {
			ReportScore ();
			gSimulation.isScoreSubmittedOnce = true;
		}		
		CheckForAchievements ();
	}

	public static void CheckForAchievements ()
	{
		//if offline, dont do anything
		if (Application.internetReachability == NetworkReachability.NotReachable || submitAchievementInProgress) {
			DebugUtility.Debug.Log ("not internet or an other achievement is inprogress........." + submitAchievementInProgress);
			return;
		}

		// Scans ids 0 to 43 in order. The loop ends once SubmitAchievement leaves the flag set,
		// which means a request was sent. When the user is not signed in the flag is cleared, so
		// the loop moves on to the next unlocked id.
		for (int i = 0; i < 44 && !submitAchievementInProgress; i++) {
			if (IsUnLocked (i)) {
				SubmitAchievement (i);
			}
		}
	}

	/// <summary>
	/// The flag is set first, and every branch that sends no request clears it again. Only the
	/// unlock request keeps it set until a callback arrives.
	/// </summary>
	private static void SubmitAchievement (int id)
	{
		submitAchievementInProgress = true;
		if (gSimulation.platform == gSimulation.Platform.Google) {
			if (cGameServiceGoogle_.IsSignedIn ()) {
				DebugUtility.Debug.Log ("google signed in and trying to unlock achievement " + id);
				UnlockAchievement (id);
			} else {
				// Prompts for sign-in at most once every 43200 seconds (12 hours), and never after
				// the user cancels. LoginDialogShown restarts that window, so later ids in the
				// same scan fall to the else branch.
				if (!cData.IsLoginDialogCanceled () && cData.SecondsSinceLoginDialogShown () > 43200f) {
					DebugUtility.Debug.Log ("achievement completed but user not signed in.......");
					
					cData.LoginDialogShown ();
					cGameServiceGoogle.autoCheckForAchievements = true;
					submitAchievementInProgress = false;
					cHudDialogs.ShowHallOfFameLoginDialog ();
				} else {
					submitAchievementInProgress = false;
				}
			}
		} else if (gSimulation.platform == gSimulation.Platform.iOS) {
			if (cGameServiceIOS_.IsSignedIn ()) {
				DebugUtility.Debug.Log ("IOS signed in and trying to unlock achievement " + id);
				UnlockAchievement (id);
			} else {
				// Same rule as the Google branch, but iOS starts authentication directly instead
				// of showing a dialog.
				if (!cData.IsLoginDialogCanceled () && cData.SecondsSinceLoginDialogShown () > 43200f) {
					DebugUtility.Debug.Log ("achievement completed but user not signed in.......");
					
					cData.LoginDialogShown ();
					cGameServiceIOS.autoCheckForAchievements = true;
					submitAchievementInProgress = false;
					cGameServiceIOS_.Authenticate ();
				} else {
					submitAchievementInProgress = false;
				}
			}
		} else if (gSimulation.platform == gSimulation.Platform.Amazon) {
			// Amazon never prompts. An id that is not signed in stays in state 1 for a later scan.
			if (cGameServiceAmazon_.IsSignedIn ()) {
				UnlockAchievement (id);
			} else {
				submitAchievementInProgress = false;
			}
		}
	}

	public static void CheckForSingleAchievement (int achievementId)
	{
		// When any condition fails, the id stays in state 1 and a later CheckForAchievements scan
		// picks it up.
		if (IsUnLocked (achievementId) && !submitAchievementInProgress && Application.internetReachability != NetworkReachability.NotReachable) {
			SubmitAchievement (achievementId);
		}
	}

	public static void GamecenterPlayerLoggedOut ()
	{

	}

	/// <summary>
	/// Ids 5 to 14 have rising CoinScore thresholds, and each is checked on its own. At 1200, for
	/// example, ids 5, 6 and 7 are all set to 1. Only the first is sent now, because the flag then
	/// blocks the rest until the success callback rescans.
	/// </summary>
	public static void ValidateCoinsAchievement ()
	{
		if (IsNotProcessed (5) && cMasterPrefs.Instance.CoinScore >= 250) {
			MarkUnlockedAndSubmit (5);
		}
		if (IsNotProcessed (6) && cMasterPrefs.Instance.CoinScore >= 500) {
			MarkUnlockedAndSubmit (6);
		}
		if (IsNotProcessed (7) && cMasterPrefs.Instance.CoinScore >= 1000) {
			MarkUnlockedAndSubmit (7);
		}
		if (IsNotProcessed (8) && cMasterPrefs.Instance.CoinScore >= 5000) {
			MarkUnlockedAndSubmit (8);
		}
		if (IsNotProcessed (9) && cMasterPrefs.Instance.CoinScore >= 10000) {
			MarkUnlockedAndSubmit (9);
		}
		if (IsNotProcessed (10) && cMasterPrefs.Instance.CoinScore >= 50000) {
			MarkUnlockedAndSubmit (10);
		}
		if (IsNotProcessed (11) && cMasterPrefs.Instance.CoinScore >= 100000) {
			MarkUnlockedAndSubmit (11);
		}
		if (IsNotProcessed (12) && cMasterPrefs.Instance.CoinScore >= 250000) {
			MarkUnlockedAndSubmit (12);
		}
		if (IsNotProcessed (13) && cMasterPrefs.Instance.CoinScore >= 500000) {
			MarkUnlockedAndSubmit (13);
		}
		if (IsNotProcessed (14) && cMasterPrefs.Instance.CoinScore >= 1000000) {
			MarkUnlockedAndSubmit (14);
		}
	}

	/// <summary>
	/// Ids 15 to 17 unlock at 1, 10 and 100 TotalPrizesOceanTable.
	/// </summary>
	public static void ValidatePrizeAchievement ()
	{
		if (cMasterPrefs.Instance.TotalPrizesOceanTable >= 1 && IsNotProcessed (15)) {
			MarkUnlockedAndSubmit (15);
		}
		if (cMasterPrefs.Instance.TotalPrizesOceanTable >= 10 && IsNotProcessed (16)) {
			MarkUnlockedAndSubmit (16);
		}
		if (cMasterPrefs.Instance.TotalPrizesOceanTable >= 100 && IsNotProcessed (17)) {
			MarkUnlockedAndSubmit (17);
		}
	}

	/// <summary>
	/// Counts unlocked cells on the cannon card only: id 18 at 1 cell, id 19 at 5.
	/// </summary>
	public static void ValidateQuestCellsAchievement ()
	{
		int cellCount = cQuestData.GetUnlockedCellsCount (cQuestData.cCard_Cannon);
		if (cellCount >= 1 && IsNotProcessed (18)) {
			MarkUnlockedAndSubmit (18);
		}
		if (cellCount >= 5 && IsNotProcessed (19)) {
			MarkUnlockedAndSubmit (19);
		}
	}

	/// <summary>
	/// Ids 20 to 25 follow the number of unlocked quest cards. Ids 3 and 4 unlock when the cannon
	/// and tornado cards are revealed.
	/// </summary>
	public static void ValidateQuestCardsAchievement ()
	{
		int cardsCount = cQuestData.GetUnlockedQuestCardsCount ();
		if (cardsCount >= 1 && IsNotProcessed (20)) {
			MarkUnlockedAndSubmit (20);
		}
		if (cardsCount >= 2 && IsNotProcessed (21)) {
			MarkUnlockedAndSubmit (21);
		}
		if (cardsCount >= 4 && IsNotProcessed (22)) {
			MarkUnlockedAndSubmit (22);
		}
		if (cardsCount >= 8 && IsNotProcessed (23)) {
			MarkUnlockedAndSubmit (23);
		}
		if (cardsCount >= 12 && IsNotProcessed (24)) {
			MarkUnlockedAndSubmit (24);
		}
		if (cardsCount >= 16 && IsNotProcessed (25)) {
			MarkUnlockedAndSubmit (25);
		}
		if (IsNotProcessed (3) && cQuestData.IsCardRevealed (cQuestData.cCard_Cannon)) {
			MarkUnlockedAndSubmit (3);
		}
		if (IsNotProcessed (4) && cQuestData.IsCardRevealed (cQuestData.cCard_Tornado)) {
			MarkUnlockedAndSubmit (4);
		}
	}

	/// <summary>
	/// Ids 36 to 41 unlock at levels 10, 25, 50, 100, 250 and 500.
	/// </summary>
	public static void ValidateLevelUpAchievement ()
	{
		if (cMasterPrefs.Instance.Level >= 10 && IsNotProcessed (36)) {
			MarkUnlockedAndSubmit (36);
		}
		if (cMasterPrefs.Instance.Level >= 25 && IsNotProcessed (37)) {
			MarkUnlockedAndSubmit (37);
		}
		if (cMasterPrefs.Instance.Level >= 50 && IsNotProcessed (38)) {
			MarkUnlockedAndSubmit (38);
		}
		if (cMasterPrefs.Instance.Level >= 100 && IsNotProcessed (39)) {
			MarkUnlockedAndSubmit (39);
		}
		if (cMasterPrefs.Instance.Level >= 250 && IsNotProcessed (40)) {
			MarkUnlockedAndSubmit (40);
		}
		if (cMasterPrefs.Instance.Level >= 500 && IsNotProcessed (41)) {
			MarkUnlockedAndSubmit (41);
		}
	}

	/// <summary>
	/// KarmaId 4 maps to 32, 1 to 33, 3 to 34 and 5 to 35. Any other KarmaId unlocks nothing.
	/// </summary>
	public static void ValidatePowerUpAchievement (int KarmaId)
	{
		if (KarmaId == 4 && IsNotProcessed (32)) {
			MarkUnlockedAndSubmit (32);
		}
		if (KarmaId == 1 && IsNotProcessed (33)) {
			MarkUnlockedAndSubmit (33);
		}
		if (KarmaId == 3 && IsNotProcessed (34)) {
			MarkUnlockedAndSubmit (34);
		}
		if (KarmaId == 5 && IsNotProcessed (35)) {
			MarkUnlockedAndSubmit (35);
		}
	}

	/// <summary>
	/// Id 26 uses IsPlatinumComplete. Ids 27 to 30 need 1, 3, 5 or 9 chips at level 10, so 4 maxed
	/// chips unlock 27 and 28.
	/// </summary>
	public static void ValidateUpgradeChipsAchievement ()
	{
		int maxedOutChips = GetTotalMaxedOutUpgrades ();
		bool gte1MaxedChips = maxedOutChips >= 1;
		bool gte3MaxedChips = maxedOutChips >= 3;
		bool gte5MaxedChips = maxedOutChips >= 5;
		bool gte9MaxedChips = maxedOutChips >= 9;
		if (IsPlatinumComplete () && IsNotProcessed (26)) {
			MarkUnlockedAndSubmit (26);
		}
		if (gte1MaxedChips && IsNotProcessed (27)) {
			MarkUnlockedAndSubmit (27);
		}
		if (gte3MaxedChips && IsNotProcessed (28)) {
			MarkUnlockedAndSubmit (28);
		}
		if (gte5MaxedChips && IsNotProcessed (29)) {
			MarkUnlockedAndSubmit (29);
		}
		if (gte9MaxedChips && IsNotProcessed (30)) {
			MarkUnlockedAndSubmit (30);
		}
	}

	/// <summary>
	/// Returns true as soon as any of the nine listed chip ids (1, 2 and 4 to 10; 3 is not checked)
	/// is above level 1.
	/// </summary>
	private static bool IsPlatinumComplete ()
	{
		int level = 1;
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 1) > level) {//gold bar
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 2) > level) {//xp chip
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 4) > level) {//karmachip
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 5) > level) {//blitz
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 6) > level) {//comet
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 7) > level) {//portal
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 8) > level) {//prize chip
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 9) > level) {//buck chip
			return true;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 10) > level) {//JOKER CHIP
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts the same nine chip ids when they are exactly at level 10, so the result runs from 0
	/// to 9, which matches the top threshold used for id 30.
	/// </summary>
	private static int GetTotalMaxedOutUpgrades ()
	{
		int count = 0;
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 1) == 10) {//gold bar
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 2) == 10) {//xp chip
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 4) == 10) {//karmachip
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 5) == 10) {//blitz
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 6) == 10) {//comet
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 7) == 10) {//portal
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 8) == 10) {//prize chip
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 9) == 10) {//buck chip
			count++;
		}
		if (cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 10) == 10) {//joker chip
			count++;
		}
		return count;
	}

	/// <summary>
	/// Ids 31, 42 and 43 below have no stat to check. The caller runs each one when its event
	/// happens.
	/// </summary>
	public static void ValidateSellPrizeAchievement ()
	{
		if (IsNotProcessed (31)) {
			MarkUnlockedAndSubmit (31);
		}	
	}


	public static void ValidateRateUsAchievement ()
	{
		if (IsNotProcessed (42)) {
			MarkUnlockedAndSubmit (42);
		}
	}

	public static void ValidateFacebookAchievement ()
	{
		if (IsNotProcessed (43)) {
			MarkUnlockedAndSubmit (43);
		}
	}

	/// <summary>
	/// These three use IsLocked, so they only act on state 0. An id already at 1, or at -1, is left
	/// alone, unlike the IsNotProcessed checks above.
	/// </summary>
	public static void ValidateCometCoinAchievement ()
	{
		if (IsLocked (2) && cUpgradesData.GetUpgradeLevel (UpgradeType.Chip, 6) >= 3) {
			MarkUnlockedAndSubmit (2);
		}
	}

	public static void ValidateCoinThroneAchievement ()
	{
		if (IsLocked (0) && cMasterPrefs.Instance.CoinScore >= 10000) {
			MarkUnlockedAndSubmit (0);
		}
	}

	public static void ValidatePrizeNobleAchievement ()
	{
		if (IsLocked (1)) {
			// Unlocks id 1 once the blue, yellow and red counts returned for arguments 0 and 10
			// add up to 10 or more.
			mPrizeSet prizeSet = cPrizeData.GetPrizeForTable (0, 10);
			if ((prizeSet.blueCount + prizeSet.yellowCount + prizeSet.redCount) >= 10) {
				MarkUnlockedAndSubmit (1);
			}
		}
	}

	/// <summary>
	/// State 1 is stored before the submit attempt, so an id that cannot go out now is kept for
	/// later scans.
	/// </summary>
	private static void MarkUnlockedAndSubmit (int achvId)
	{
		cMasterPrefs.Instance.SetAchievement (achvId, 1);
		CheckForSingleAchievement (achvId);
	}

	/// <summary>
	/// State 2 makes IsUnLocked and IsNotProcessed both false, so the id is never sent or marked
	/// again.
	/// </summary>
	private static void MarkProcessed (int achvId)
	{
		cMasterPrefs.Instance.SetAchievement (achvId, 2);
	}

	/// <summary>
	/// True only for state 1. -1 and every other value give false.
	/// </summary>
	private static bool IsUnLocked (int achvId)
	{
		int unlocked = cMasterPrefs.Instance.GetAchievement (achvId);
		if (unlocked == -1) {
			return false;
		}
		return unlocked == 1;
	}

	/// <summary>
	/// True only for state 0.
	/// </summary>
	private static bool IsLocked (int achvId)
	{
		int unlocked = cMasterPrefs.Instance.GetAchievement (achvId);
		if (unlocked == -1) {
			return false;
		}
		return unlocked == 0;
	}

	/// <summary>
	/// Counts both -1 and 2 as processed, so the IsNotProcessed checks skip ids stored as -1.
	/// </summary>
	private static bool IsProcessed (int achvId)
	{
		int processed = cMasterPrefs.Instance.GetAchievement (achvId);
		if (processed == -1) {
			return true;
		}
		return processed == 2;
	}

	private static bool IsNotProcessed (int achvId)
	{
		return !IsProcessed (achvId);
	}
}
