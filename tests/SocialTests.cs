/*
 * Drives the game through its social and service features and checks the results in prefs, HUD
 * labels, the server's kept users and error reports, and the calls recorded by Google Play, Amazon
 * and the analytics services. Each test starts a game with GameRun.Start, taps handlers with
 * GameRun.Tap and advances time with Engine.Run. Passing the kept prefs directory to Start
 * restarts the same device, while a plain Start is a fresh one. The Facebook account that signs in
 * comes from the GAME_FB_USER environment variable, which SignInAs sets and Dispose clears after
 * every test. GameServer data is read only while holding GameServer.sync.
 */
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// Main menu, Facebook save sync, leaderboards and achievements, analytics, notifications and the loading view.
public class SocialTests : IDisposable
{
	// Each test signs in as a user of its own, so that the server stand-in's kept users do not mix.
	static string SignInAs(string name)
	{
		// The six hex digits from a new GUID make each call's name unique, for example a given
		// name plus " 3f9a0c". SignInAccount.Id is read only after the variable is set, so the id
		// it returns belongs to this account.
		Environment.SetEnvironmentVariable("GAME_FB_USER", name + " " + Guid.NewGuid().ToString("N").Substring(0, 6));
		return SignInAccount.Id;
	}

	public void Dispose()
	{
		// xUnit disposes each test's class instance after the test. Clearing the variable here
		// leaves the next test with no signed-in account unless it calls SignInAs, and the
		// no-account test depends on that.
		Environment.SetEnvironmentVariable("GAME_FB_USER", null);
	}

	static GameServer.User ServerUser(string id)
	{
		// The lookup takes the same lock as every other read of GameServer. An unknown id gives
		// null instead of throwing, so tests can assert that an account was never stored.
		lock (GameServer.sync) {
			GameServer.User user;
			return GameServer.users.TryGetValue(id, out user) ? user : null;
		}
	}

	static pMenuRefs Menu { get { return cMainMenu.refs.MenuRefs; } }
	static pHudDialogsReferences Dialogs { get { return cHudDialogs.refs; } }

	static void Pause()
	{
		Engine.Broadcast("OnApplicationPause", true);
		// Half a second of engine time lets the save started by the pause finish. The checks on
		// GameServer that follow a Pause read its result.
		Engine.Run(0.5f);
	}

	// ---------------------------------------------------------------- jobs

	[Fact]
	public void MainMenuShowsCountersProfileAndBannerAndCloses()
	{
		GameRun.Start();
		cData.AddCoins(25);
		GameRun.Tap<eMenuClick>();
		Assert.True(cMainMenu.refs.menuDlgGroup.activeSelf);
		// Labels are found by name through GameRun.Label and must match the prefs after the 25
		// added coins.
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coins"));
		Assert.Equal("1", GameRun.Label("level"));
		Assert.True(Menu.fbConnectbtn.activeSelf);
		Assert.True(Menu.videoTutorialBanner.activeSelf);	// below level 3
		Assert.False(Menu.saveGameFoundBanner.activeSelf);
		GameRun.Tap<eUserProfileClick>();
		Assert.True(Menu.userProfile.activeSelf);
		// The same handler with show set to false hides the profile again.
		GameRun.Tap<eUserProfileClick>(h => h.show = false);
		Assert.False(Menu.userProfile.activeSelf);
		GameRun.Tap<eMenuCloseClick>();
		Assert.False(cMainMenu.refs.menuDlgGroup.activeSelf);
		// Closing must also clear gSimulation.isMenuOpened, not only hide the dialog group.
		Assert.False(gSimulation.isMenuOpened);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void FacebookLoginShowsNameAndPictureAndStoresTheUserOnTheServer()
	{
		string id = SignInAs("Ann Lee");
		GameRun.Start();
		GameRun.Tap<eMenuClick>();
		GameRun.Tap<eFBConnectClick>();
		Assert.True(cFBStateManager.IsUserLoggedIn());
		// The name label shows the full variable value, suffix included. Right after the login,
		// the server's xp for this id equals the local xp.
		Assert.Equal(Environment.GetEnvironmentVariable("GAME_FB_USER"), GameRun.Label("fbName"));
		Assert.NotNull(gSimulation.fbImage);
		Assert.True(Menu.fbTexture.activeSelf);
		Assert.False(Menu.fbConnectbtn.activeSelf);
		Assert.Equal(id, cMasterPrefs.Instance.UserFbId);
		Assert.Equal(cMasterPrefs.Instance.XP, ServerUser(id).xp);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ProgressSavedOnPauseIsRetrievedOnAnotherDevice()
	{
		string id = SignInAs("Cy Poe");
		GameRun.Start();
		GameRun.Tap<eFBConnectClick>();
		// Progress is changed after the login and only the pause sends it; the check after Pause
		// shows the server received the extra 500 xp.
		cMasterPrefs.Instance.XP += 500;
		cMasterPrefs.Instance.Level = 4;
		cMasterPrefs.Instance.Coins = 777;
		Pause();
		Assert.Equal(cMasterPrefs.Instance.XP, ServerUser(id).xp);
		int xp = cMasterPrefs.Instance.XP;

		GameRun.Start();	// new prefs: another device
		GameRun.Tap<eMenuClick>();
		GameRun.Tap<eFBConnectClick>();
		GameRun.Tap<eHudDialogCloseClick>();	// the Facebook achievement's ask to sign in to the hall of fame
		Assert.True(Dialogs.fbRetrieveDialog.activeSelf);
		// The retrieve dialog shows the server's level 4, not this fresh device's level.
		Assert.Equal("4", GameRun.Label("fbRetrieveLevelLbl"));
		Assert.True(Menu.saveGameFoundBanner.activeSelf);
		// Retrieve shows the loading UI at once, and one second of engine time completes the
		// retrieve and hides it.
		cFBStateManager.Retrieve();	// the retrieve button
		GameObject loading = ((AppstateHelper)UnityEngine.Object.FindObjectOfType(typeof(AppstateHelper))).LoadingUI;
		Assert.True(loading.activeSelf);
		Engine.Run(1f);
		Assert.False(loading.activeSelf);
		Assert.Equal(777, cMasterPrefs.Instance.Coins);
		Assert.Equal(xp, cMasterPrefs.Instance.XP);
		Assert.Equal("777", GameRun.Label("coinText"));
		Assert.Equal("4", GameRun.Label("levelText"));
		// After a retrieve the menu no longer offers the retrieve button.
		Assert.False(cMainMenu.shouldShowRetrieveBtn);

		GameRun.Start(GameRun.prefsDir);	// the retrieved state is kept on this device
		Assert.Equal(777, cMasterPrefs.Instance.Coins);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void GoogleLeaderboardSignsInShowsAndGetsScoreAndAchievements()
	{
		SignInAs("Di Ray");
		GameRun.Start();
		GameRun.Tap<eLeaderboardClick>();
		Assert.True(PlayGameServices.isSignedIn());
		// The first leaderboard tap both signs in and opens the leaderboard screen.
		Assert.Equal("leaderboard YOUR_GOOGLE_LEADERBOARD_ID", PlayGameServices.shownScreen);
		cMasterPrefs.Instance.CoinScore = 600;
		cLeaderboards.ValidateCoinsAchievement();	// 250 and 500 reached, 1000 not
		// Achievements 5 and 6 are sent in that order. Achievement 6 then holds state 2, the state
		// of an achievement already sent to the service.
		Assert.Equal(new[] { cGameServiceGoogle.achievementIds[5], cGameServiceGoogle.achievementIds[6] }, PlayGameServices.unlockedAchievements);
		Assert.Equal(2, cMasterPrefs.Instance.GetAchievement(6));
		// The score is sent only on the leaderboard tick, so the engine runs one second past it.
		Engine.Run(gSimulation.leaderboardTick + 1f);
		Assert.Equal(600, PlayGameServices.scores["YOUR_GOOGLE_LEADERBOARD_ID"]);
		GameRun.Tap<eLeaderboardClick>(h => h.achievements = true);
		Assert.Equal("achievements", PlayGameServices.shownScreen);
	}

	[Fact]
	public void AnalyticsEventsReachTheServicesWithTheirValues()
	{
		GameRun.Start();
		// The platform event is recorded at start, before any tap.
		Assert.Contains("Platform: platform=Google", cUnityAnalytics.events);
		cData.AddCoins(40);
		int coins = cMasterPrefs.Instance.Coins;
		GameRun.Tap<eMenuClick>();
		GameRun.Tap<eMenuCloseClick>();
		string[] events = GameAnalyticsSDK.GameAnalytics.events.Select(e => e.ToString()).ToArray();
		// The menu event carries the coin count after the 40 added coins. Closing the menu records
		// an end event with bank rate 0 and a start event at level 1.
		Assert.Contains("design:PlayArea:Menu=" + coins, events);
		Assert.Contains("design:PlayArea:End:1:Bank_Rate=0", events);
		Assert.Contains("design:PlayArea:Start:Level=1", events);
	}

	[Fact]
	public void ResearchRunningAtStartIsScheduledAsANotification()
	{
		GameRun.Start();
		cUpgradesData.StartUpgradeResearch(UpgradeType.Chip, 6);
		mUpgradeState comet = cUpgradesData.GetUpgrade(UpgradeType.Chip, 6);
		// The expected fire time is the research start as a Unix timestamp plus the research time
		// of the speedup entry one above the upgrade's level. For example, a start at 1000 s with
		// a 600 s entry gives 1600.
		double due = cNotifications.ConvertToUnixTimestamp(comet.GetResearchTime()) + gEconomy.researchSpeedups[comet.upgradelevel + 1].researchTime;
		Pause();
		// Restarting with the kept prefs reads the notification info that the pause stored.
		GameRun.Start(GameRun.prefsDir);
		mNotificationInfo info = cMasterPrefs.Instance.NotificationInfo;
		Assert.Equal(new[] { 6 }, info.ids);
		// Precision 0 compares the two times rounded to whole seconds.
		Assert.Equal(due, info.fireTimes[0], 0);
	}

	// ---------------------------------------------------------------- rules and error paths

	[Fact]
	public void WithNoAccountLoginFailsWithItsDialogAndNothingIsSaved()
	{
		GameRun.Start();
		int users;
		// The number of kept users before the attempt is the baseline, and it must not grow.
		lock (GameServer.sync)
			users = GameServer.users.Count;
		GameRun.Tap<eMenuClick>();
		GameRun.Tap<eFBConnectClick>();
		Assert.False(cFBStateManager.IsUserLoggedIn());
		// The failed login shows its message, closes the loading dialog and leaves the name label
		// unset.
		Assert.StartsWith("Unable to connect", GameRun.Label("fbErrorMessageLbl"));
		Assert.False(Dialogs.fbLoadingDialog.activeSelf);
		Assert.Null(GameRun.Label("fbName"));
		cMasterPrefs.Instance.XP += 100;
		// Even with changed xp, a pause with no account stores nothing on the server.
		Pause();
		lock (GameServer.sync)
			Assert.Equal(users, GameServer.users.Count);
	}

	[Fact]
	public void AnotherAccountOnALinkedGameIsRefusedAndLoggedOut()
	{
		SignInAs("Ed Moe");
		GameRun.Start();
		GameRun.Tap<eFBConnectClick>();
		// The first account's id is linked to this device's prefs, and the pause saves it.
		string linked = cMasterPrefs.Instance.UserFbId;
		Pause();
		string other = SignInAs("Flo Nye");
		// The restart keeps those prefs, but the environment now names a second account, so no
		// session resumes.
		GameRun.Start(GameRun.prefsDir);
		Assert.False(cFBStateManager.IsUserLoggedIn());
		GameRun.Tap<eMenuClick>();
		GameRun.Tap<eFBConnectClick>();
		Assert.Equal("This game is already registered with another facebook account.", GameRun.Label("fbErrorMessageLbl"));
		Assert.False(cFBStateManager.IsUserLoggedIn());
		// The refusal sets the stored id to an empty string and stores no user for the second
		// account. The first account stays on the server.
		Assert.Equal("", cMasterPrefs.Instance.UserFbId);
		Assert.Null(ServerUser(other));
		Assert.NotNull(ServerUser(linked));
	}

	[Fact]
	public void SessionIsKeptOverARestartAndNewerLocalProgressIsSent()
	{
		string id = SignInAs("Gus Oz");
		GameRun.Start();
		GameRun.Tap<eFBConnectClick>();
		cMasterPrefs.Instance.XP += 300;
		Engine.Broadcast("OnApplicationQuit");	// quitting does not send it
		PlayerPrefs.Save();
		// PlayerPrefs.Save keeps the raised xp on disk while the server still holds the older
		// value.
		Assert.True(ServerUser(id).xp < cMasterPrefs.Instance.XP);
		GameRun.Start(GameRun.prefsDir);
		// Half a second after the restart the session is back without a tap, and the newer local
		// xp has reached the server.
		Engine.Run(0.5f);
		Assert.True(cFBStateManager.IsUserLoggedIn());
		Assert.Equal(cMasterPrefs.Instance.XP, ServerUser(id).xp);
		GameRun.Tap<eMenuClick>();
		Assert.Equal(Environment.GetEnvironmentVariable("GAME_FB_USER"), GameRun.Label("fbName"));
		// Local progress is newer than the server's, so the save-found banner stays hidden.
		Assert.False(Menu.saveGameFoundBanner.activeSelf);

		// a save that starts while the retrieve's request is out does not stop the saves after it
		GameObject connect = new GameObject("eFBConnectClick");
		connect.AddComponent<eFBConnectClick>();
		// One frame passes before the click. The xp is then raised so that the pause below has new
		// data to save while the retrieve's request is out.
		Engine.Frame();
		cMasterPrefs.Instance.XP += 50;
		connect.SendMessage("OnClick");
		Pause();
		cMasterPrefs.Instance.XP += 80;
		Pause();
		// The server ends with the xp after both raises, so the second pause's save went through.
		Assert.Equal(cMasterPrefs.Instance.XP, ServerUser(id).xp);
	}

	[Fact]
	public void AtStartANewerSaveFromAnotherDeviceOffersTheBannerWithoutTheDialog()
	{
		SignInAs("Ken Ash");
		GameRun.Start();
		GameRun.Tap<eFBConnectClick>();
		Pause();
		// This prefs directory is the first device, kept so the test can return to it after the
		// other device saves.
		string first = GameRun.prefsDir;
		GameRun.Start();	// another device, where the player gets on
		GameRun.Tap<eFBConnectClick>();
		cMasterPrefs.Instance.XP += 200;
		cMasterPrefs.Instance.Level = 3;
		Pause();
		// Back on the first device, the server holds level 3 with more xp, so the menu offers the
		// newer save.
		GameRun.Start(first);
		GameRun.Tap<eMenuClick>();
		Assert.True(Menu.saveGameFoundBanner.activeSelf);
		Assert.Equal("3", GameRun.Label("saveGameLevelLbl"));
		Assert.True(Dialogs.retrieveBtn.activeSelf);
		Assert.False(Dialogs.fbRetrieveDialog.activeSelf);	// asked only right after a login
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void UnreadableServerStateGivesTheErrorDialogAndAReportToTheServer()
	{
		string id = SignInAs("Hal Ives");
		GameRun.Start();
		GameRun.Tap<eFBConnectClick>();
		GameRun.Tap<eHudDialogCloseClick>();	// the Facebook achievement's ask to sign in to the hall of fame
		lock (GameServer.sync)
			GameServer.users[id].data = "{not json";
		// The report count and coins taken before the attempt show that exactly one report is
		// added and local prefs are left as they were.
		int reports = GameServer.errorReports.Count;
		int coins = cMasterPrefs.Instance.Coins;
		GameRun.Tap<eFBConnectClick>();
		Engine.Run(0.5f);
		Assert.Equal("Internal server error occurred while getting your state. Try again later.", GameRun.Label("fbErrorMessageLbl"));
		Assert.False(((AppstateHelper)UnityEngine.Object.FindObjectOfType(typeof(AppstateHelper))).LoadingUI.activeSelf);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);
		lock (GameServer.sync) {
			Assert.Equal(reports + 1, GameServer.errorReports.Count);
			// The report's type is the numeric error code written as a string, and fb_id is the
			// signed-in account.
			Assert.Equal(((int)gConstants.ErrorCodes.ParseExceptionInServerResponseGetState).ToString(), GameServer.errorReports.Last()["type"]);
			Assert.Equal(id, GameServer.errorReports.Last()["fb_id"]);
		}

		// a save from before the diamonds takes them back to none
		cMasterPrefs.Instance.Diamonds = 9;
		lock (GameServer.sync) {
			// The server state is built from the device's own state JSON with the diamonds key
			// removed.
			Newtonsoft.Json.Linq.JObject state = Newtonsoft.Json.Linq.JObject.Parse(cMasterPrefs.Instance.GetStateJsonForServer());
			state.Remove("MPK_DIAMONDS_COUNT");
			GameServer.users[id].data = state.ToString();
		}
		GameRun.Tap<eFBConnectClick>();
		Engine.Run(0.5f);
		Assert.Equal(0, cMasterPrefs.Instance.Diamonds);
	}

	[Fact]
	public void AchievementsWonWhileSignedOutAskOnceToSignInAndAreSentLater()
	{
		GameRun.Start();
		cMasterPrefs.Instance.Level = 12;
		cLeaderboards.ValidateLevelUpAchievement();	// level 10 reached, 25 not
		Assert.True(Dialogs.hallOfFameLoginDialog.activeSelf);
		// State 1 marks an achievement unlocked but not yet sent. Achievement 37, the level 25
		// step, stays at 0.
		Assert.Equal(1, cMasterPrefs.Instance.GetAchievement(36));
		Assert.Equal(0, cMasterPrefs.Instance.GetAchievement(37));
		cHudDialogs.CloseDialog();
		// A second unlock right after closing the dialog, while still signed out.
		cLeaderboards.ValidatePowerUpAchievement(4);
		Assert.False(Dialogs.hallOfFameLoginDialog.activeSelf);	// asked at most every 12 hours
		SignInAs("Ida Pym");
		GameRun.Tap<eLeaderboardClick>();
		// Signing in through the tap sends nothing at once; the waiting achievements go out on the
		// next leaderboard tick.
		Assert.Empty(PlayGameServices.unlockedAchievements);
		Engine.Run(gSimulation.leaderboardTick + 1f);
		// The list is sorted before comparing, so the order of sending does not matter.
		// Achievement 36 then moves to state 2.
		Assert.Equal(new[] { cGameServiceGoogle.achievementIds[32], cGameServiceGoogle.achievementIds[36] }, PlayGameServices.unlockedAchievements.OrderBy(a => a));
		Assert.Equal(2, cMasterPrefs.Instance.GetAchievement(36));
	}

	[Fact]
	public void TheHallOfFameAsksSignInButtonSendsTheAchievementThatWaited()
	{
		GameRun.Start();
		cMasterPrefs.Instance.Level = 12;
		cLeaderboards.ValidateLevelUpAchievement();
		Assert.True(Dialogs.hallOfFameLoginDialog.activeSelf);
		SignInAs("Kay Orr");
		// The dialog's sign-in button signs in and sends the waiting level achievement at once,
		// without waiting for a tick.
		GameRun.Tap<eHallOfFameLoginClick>(b => b.signIn = true);
		Assert.False(Dialogs.hallOfFameLoginDialog.activeSelf);
		Assert.Equal(new[] { cGameServiceGoogle.achievementIds[36] }, PlayGameServices.unlockedAchievements);
	}

	[Fact]
	public void AmazonNotSignedInGivesItsDialogAndSignedInTakesScoreAndAchievements()
	{
		// The hook passed to Start selects the Amazon platform for this run.
		GameRun.Start(null, () => gSimulation.platform = gSimulation.Platform.Amazon);
		Assert.True(Dialogs.leaderboardNotAvailableDialog.activeSelf);	// at start
		cHudDialogs.CloseDialog();
		GameRun.Tap<eLeaderboardClick>();
		Assert.True(Dialogs.leaderboardNotAvailableDialog.activeSelf);
		// While signed out, the tap shows the dialog again and opens no overlay.
		Assert.Null(AGSClient.shownOverlay);
		cHudDialogs.CloseDialog();
		SignInAs("Jo Kim");
		GameRun.Tap<eLeaderboardClick>();
		Assert.Equal("leaderboards", AGSClient.shownOverlay);
		cMasterPrefs.Instance.CoinScore = 300;
		cLeaderboards.ValidateCoinsAchievement();
		// A coin score of 300 completes CoinCollector at 100 percent and leaves CoinAccumulator
		// with no progress entry at all.
		Assert.Equal(100f, AGSAchievementsClient.progress["CoinCollector"]);
		Assert.False(AGSAchievementsClient.progress.ContainsKey("CoinAccumulator"));
		Engine.Run(gSimulation.leaderboardTick + 1f);
		// The hall of fame score is sent only after the leaderboard tick.
		Assert.Equal(300, AGSLeaderboardsClient.scores["hallOfFame"]);
	}
}
