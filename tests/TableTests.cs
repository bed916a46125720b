// Table play and the HUD: the tap that drops a coin, the dozer, coin regen, xp, levels and the coin score, the prize bar and the
// upcoming prize, the flying box, fireworks, tutorial steps, the not-enough-currency dialogs, the event reward bank.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TableTests
{
	/// <summary>
	/// StartTable sets this field and TapTable sends its clicks to it, so every test calls
	/// StartTable first.
	/// </summary>
	static cInput input;

	static void StartTable(string keepPrefs = null)
	{
		// A null keepPrefs starts on fresh prefs; a directory restarts with the prefs kept there.
		GameRun.Start(keepPrefs);
		input = (cInput)UnityEngine.Object.FindObjectOfType(typeof(cInput));
	}

	static void TapTable(float x, float y)
	{
		// The click reads the tap position from Input.mousePosition, so the position is set before
		// the message is sent. In these tests 320,480 falls on the drop zone and 320,900 does not.
		Input.mousePosition = new Vector3(x, y, 0f);
		input.gameObject.SendMessage("OnClick");
	}

	// what the physics engine does when an item falls into the collect zone
	static void Collect(string itemName, int times = 1)
	{
		for (int i = 0; i < times; i++) {
			// Each pass makes a new object with a collider. Its name is all that sets what is
			// collected, for example "Coin(Clone)" or "Prize_0_5_2(Clone)".
			GameObject item = new GameObject(itemName);
			item.AddComponent<BoxCollider>();
			cTable.refs.collectZone.SendMessage("OnTriggerEnter", item.collider);
		}
	}

	static void Button(GameObject target, string function)
	{
		// The button's target and function name are set before the tap, so the tap calls the named
		// method on that target.
		GameRun.Tap<UIButtonMessage>(b => { b.target = target; b.functionName = function; });
	}

	[Fact]
	public void TapOnTheDropZoneDropsOneCoinThere()
	{
		StartTable();
		TapTable(320f, 480f);
		// Each dropped coin costs one of the 100 coins the game starts with.
		Assert.Equal(99, cMasterPrefs.Instance.Coins);
		Assert.Equal("99", GameRun.Label("coinText"));
		mTableInstance coin = gSimulation.tableItems_Ocean.Last();
		Assert.Equal("Coin(Clone)", coin.instance.name);
		Vector3 at = coin.instance.transform.position;	// the hit point, a thumb higher and nearer
		Assert.Equal(-2.85f, at.x, 3);
		Assert.Equal(0.6f, at.y, 3);
		Assert.Equal(-3.15f, at.z, 3);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void WhatLiesOnTheTableComesBackAfterARestartAndATableSwitch()
	{
		StartTable();
		TapTable(320f, 480f);
		Engine.Broadcast("OnApplicationPause", true);
		StartTable(GameRun.prefsDir);
		// After the pause and restart, the single coin is rebuilt at its saved z of -3.15.
		Assert.Equal("Coin(Clone)", gSimulation.tableItems_Ocean.Single().instance.name);
		Assert.Equal(-3.15f, gSimulation.tableItems_Ocean.Single().instance.transform.position.z, 3);
		TapTable(320f, 480f);
		// cell / 12 picks card 1 or 2 and cell % 12 picks the cell. For example, cell 13 opens
		// card 2, cell 1.
		for (int cell = 0; cell < 24; cell++)
			cQuestData.UnlockCell(1 + cell / 12, cell % 12);	// the cannon and shield cards open the jungle
		GameRun.Tap<eQuestClicked>();
		GameRun.Tap<eQuestIslandClick>(h => h.gameObject.name = "island_jungle_castle");
		GameRun.Tap<eQuestClicked>();
		GameRun.Tap<eQuestIslandClick>(h => h.gameObject.name = "island_castle");
		Assert.Equal("SceneMain", Application.loadedLevelName);
		// Switching to the jungle table and back reloads the main scene. Both the restored coin
		// and the one dropped after the restart must still be there.
		Assert.Equal(2, gSimulation.tableItems_Ocean.Count(i => i.instance != null));
	}

	[Fact]
	public void TapsOffTheZoneOnAnotherScreenOrPastTheLimiterDropNothing()
	{
		StartTable();
		// A tap at y 900 is off the drop zone and a tap on the shop screen is ignored, so the
		// coins stay at 100.
		TapTable(320f, 900f);
		cUI.SetUI(cUI.UI.shop);
		TapTable(320f, 480f);
		Assert.Equal(100, cMasterPrefs.Instance.Coins);
		cUI.SetUI(cUI.UI.mainMenu);
		// Six taps drop only five coins, taking the count from 100 to 95. The limiter then stands
		// at 0 with its first light off, so the sixth tap does nothing.
		for (int i = 0; i < 6; i++)
			TapTable(320f, 480f);
		Assert.Equal(95, cMasterPrefs.Instance.Coins);
		Assert.Equal(0, gSimulation.limiterCount);
		Assert.False(cHud.refs.limiter1.activeSelf);
		Engine.Run(1.1f);	// a star comes back each second
		TapTable(320f, 480f);
		// With one star back, the next tap drops again, 95 to 94.
		Assert.Equal(94, cMasterPrefs.Instance.Coins);
	}

	[Fact]
	public void NoCoinsLeftOpensTheNeedCoinsDialogWithWhatCanGetSome()
	{
		StartTable();
		cMasterPrefs.Instance.Coins = 0;
		cNeedMoreCoinsDailog dlg = cHudDialogs.refs.needCoinsDialog.GetComponent<cNeedMoreCoinsDailog>();
		TapTable(320f, 480f);
		Assert.Equal(0, cMasterPrefs.Instance.Coins);
		Assert.True(dlg.gameObject.activeSelf);
		Assert.True(dlg.wheel_dlg.activeSelf);	// the start's spin tokens
		Assert.False(dlg.buy_Coins_dlg.activeSelf);
	}

	[Fact]
	public void TheDozerPushesBetweenItsLimitsFasterOnTheThirdPush()
	{
		StartTable();
		// min starts above the dozer's range and max below it, so the first frames replace both.
		// fastest is the largest forward step in z between two frames.
		float last = cTable.dozer.transform.position.z, min = 0f, max = -1f, fastest = 0f;
		for (int i = 0; i < 330; i++) {
			Engine.Frame();
			float z = cTable.dozer.transform.position.z;
			min = Math.Min(min, z);
			max = Math.Max(max, z);
			fastest = Math.Max(fastest, z - last);
			last = z;
		}
		// Over 330 frames the dozer reaches about -1 and 0 in z, and its fastest step is 0.03 per
		// frame.
		Assert.InRange(min, -1.03f, -0.98f);
		Assert.InRange(max, -0.01f, 0.03f);
		Assert.Equal(0.03f, fastest, 3);
		cUI.SetUI(cUI.UI.shop);
		// On the shop screen the dozer stands still: a second later its z is exactly where the
		// loop left it.
		Engine.Run(1f);
		Assert.Equal(last, cTable.dozer.transform.position.z);
	}

	[Fact]
	public void TheDozerPushesADroppedCoinIntoTheCollectZoneAndItComesBack()
	{
		StartTable();
		TapTable(320f, 480f);
		GameObject coin = gSimulation.tableItems_Ocean.Last().instance;
		Engine.Run(10f);
		// After 10 s the coin still exists and has been pushed from its drop z of -3.15 past -1.
		Assert.True(coin != null && coin.transform.position.z > -1f);
		Engine.Run(15f);
		// By 25 s the coin has been collected: the table list is empty, the coin is back (99 + 1 =
		// 100) and the score shows 1.
		Assert.Empty(gSimulation.tableItems_Ocean);
		Assert.Equal(100, cMasterPrefs.Instance.Coins);
		Assert.Equal("1", GameRun.Label("score"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void CoinsRegenerateOnlineBelowTheMaximum()
	{
		StartTable();
		Engine.Run(2f);
		Assert.Equal("00:30", GameRun.Label("regenText"));	// 100 coins: above the max of 30
		Assert.Equal(100, cMasterPrefs.Instance.Coins);
		// At 10 coins, below the max, the timer runs, and one second shows 00:29.
		cMasterPrefs.Instance.Coins = 10;
		Engine.Run(1f);
		Assert.Equal("00:29", GameRun.Label("regenText"));
		Engine.Run(29f);
		// Thirty seconds in all add one coin, 10 to 11, and the timer starts over at 00:30.
		Assert.Equal(11, cMasterPrefs.Instance.Coins);
		Assert.Equal("11", GameRun.Label("coinText"));
		Assert.Equal("00:30", GameRun.Label("regenText"));
	}

	[Fact]
	public void CoinsRegenerateOfflineAtTheOfflineRateUpToTheRegenMax()
	{
		StartTable();
		cMasterPrefs.Instance.Coins = 10;
		int now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		Engine.Broadcast("OnApplicationPause", true);
		// The leave time is overwritten between the pause and the resume, so the resume counts
		// 3000 s away: 3000 / 300 = 10 coins, taking 10 to 20.
		PlayerPrefs.SetInt("MPK_REGEN_LEAVE_TIME", now - 3000);	// away 3000 s: one coin each 300 s
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(20, cMasterPrefs.Instance.Coins);
		Assert.Equal("20", GameRun.Label("coinText"));

		Engine.Broadcast("OnApplicationQuit");
		// Quit and Save write the prefs with a leave time a day back. At one coin each 300 s that
		// would be 86400 / 300 = 288 coins, well above the regen max.
		PlayerPrefs.SetInt("MPK_REGEN_LEAVE_TIME", now - 86400);
		PlayerPrefs.Save();
		StartTable(GameRun.prefsDir);
		Assert.Equal(cData.GetRegenMax(), cMasterPrefs.Instance.Coins);	// a day away fills up to the regen max, no further
	}

	[Fact]
	public void CollectedCoinsAddXpAndALevelUpShowsItsDialog()
	{
		StartTable();
		// Nine collected coins raise the coins from 100 to 109 and the score to 9. The xp bar at
		// 0.9 shows that ten coins fill level 1.
		Collect("Coin(Clone)", 9);
		Assert.Equal(109, cMasterPrefs.Instance.Coins);
		Assert.Equal("9", GameRun.Label("score"));
		Assert.Equal(0.9f, cHud.xpFill.fillAmount, 3);
		Collect("Coin(Clone)");
		// The tenth coin levels up to 2 and empties the bar.
		Assert.Equal(2, cMasterPrefs.Instance.Level);
		Assert.Equal("2", GameRun.Label("levelText"));
		Assert.Equal(0f, cHud.xpFill.fillAmount);
		// The level-up dialog appears only after two seconds.
		Engine.Run(2f);
		Assert.True(cHudDialogs.refs.levelUpDialog.activeSelf);
		Assert.Equal("2", cHudDialogs.refs.levelUpLevelLbl.text);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ACollectedCoinPastACoinScoreStepUnlocksItsAchievement()
	{
		StartTable();
		// 249 plus one collected coin reaches the 250 step.
		cMasterPrefs.Instance.CoinScore = 249;
		Collect("Coin(Clone)");
		Assert.Equal(1, cMasterPrefs.Instance.GetAchievement(5));	// 250: unlocked, sent once signed in
		Assert.Equal(0, cMasterPrefs.Instance.GetAchievement(6));
	}

	[Fact]
	public void AFullPrizeBarDropsTheUpcomingPrizeAndPicksTheNext()
	{
		StartTable();
		mNextPrize upcoming = cNextBarPrize.GetNextPrize();
		Collect("Coin(Clone)", 7);	// the first bar starts at 80 % of 40
		// 32 + 7 = 39 of 40 fills the bar to 0.975.
		Assert.Equal(39f / 40f, cHud.refs.prizeDropperFill.fillAmount, 3);
		Collect("Coin(Clone)");
		Engine.Run(1f);
		Assert.Equal(0, cMasterPrefs.Instance.PrizeDropperCoins);
		Assert.Equal(0f, cHud.refs.prizeDropperFill.fillAmount);
		// After the eighth coin the counter and bar return to 0. The dropped item is named from
		// the upcoming prize's id and colour, so id 5 with colour 2 gives Prize_0_5_2(Clone).
		Assert.Equal("Prize_0_" + upcoming.prizeId + "_" + upcoming.prizeColor + "(Clone)", gSimulation.tableItems_Ocean.Last().instance.name);
		// The next prize is picked at once.
		Assert.NotNull(cMasterPrefs.Instance.GetNextPrize(0));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void TheUpcomingPrizeChangesForBucksOrGoldBarsAndSendsToTheShopWhenShort()
	{
		StartTable();
		cMasterPrefs.Instance.Level = 4;
		cUI.SetUI(cUI.UI.mainMenu);
		// At level 4 the main menu shows the tutorial arrow for changing the upcoming prize.
		// Tapping the prize hides the arrow and marks the step done.
		Assert.True(cHud.refs.tutorialArrow.activeSelf);
		GameRun.Tap<eUpcomingPrizeClick>();
		GameObject dlg = cHudDialogs.refs.changeUpcomingDialog;
		Assert.True(dlg.activeSelf);
		Assert.False(cHud.refs.tutorialArrow.activeSelf);
		Assert.False(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepUpcomingPrizeChange));

		mNextPrize before = cNextBarPrize.GetNextPrize();
		Button(dlg, "ChangeBucksClicked");
		Engine.Run(8f);	// the sprites roll, then stop on the new prize
		mNextPrize after = cNextBarPrize.GetNextPrize();
		// The bucks change leaves 7 bucks. After the sprites stop, the upcoming prize differs in
		// id or colour and the top sprite shows it.
		Assert.Equal(7, cMasterPrefs.Instance.Dollars);
		Assert.False(before.prizeId == after.prizeId && before.prizeColor == after.prizeColor);
		Assert.Equal(cQuestCard.GetPrizeSpriteName(0, after.prizeId, after.prizeColor), dlg.GetComponent<cuUpcomingPrize>().topNonQuestPrizeSprite.spriteName);

		cMasterPrefs.Instance.GoldBars = 100;
		Button(dlg, "ChangeGoldBarsClicked");
		// A gold-bar change takes 25 bars, 100 to 75, and the new prize is an important one.
		Assert.Equal(75, cMasterPrefs.Instance.GoldBars);
		after = cNextBarPrize.GetNextPrize();
		Assert.True(cPrizeData.IsImportantPrize(0, after.prizeId, after.prizeColor));

		cMasterPrefs.Instance.GoldBars = 0;
		Button(dlg, "ChangeGoldBarsClicked");
		// With no bars, the change opens the not-enough dialog, and its BuyMore goes to the shop.
		Assert.Equal("NEED MORE GOLD BARS?", GameRun.Label("titleLbl"));
		Button(dlg.GetComponent<cuUpcomingPrize>().notEnoughCurrencyDlg.gameObject, "BuyMore");
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void TheFirstTapCompletesTheTapHereStep()
	{
		StartTable();
		Assert.True(cHud.refs.tapHere.activeSelf);
		TapTable(320f, 480f);
		Assert.False(cHud.refs.tapHere.activeSelf);
		// The first drop hides the tap-here hint and sets bit 0 of TutorialInfo.
		Assert.Equal(1, cMasterPrefs.Instance.TutorialInfo & 1);
		Engine.Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
		StartTable(GameRun.prefsDir);
		// The bit survives a quit and restart, so the step is not shown again.
		Assert.False(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepTapHere));
	}

	[Fact]
	public void TheFlyingBoxShowsWhenAnAdIsReadyAndItsFreeRewardIsGiven()
	{
		StartTable();
		cAdsManager.Instance.TestPlayNextAdToEnd();
		// With an ad played to its end, 181 s bring the flying box and enable its collider.
		Engine.Run(181f);
		Assert.True(cHud.refs.flyingBox.GetComponent<BoxCollider>().enabled);
		cAdsManager.Instance.ShowAds(AdPlacement.Fairy, RewardType.Coins);	// the ad is used up elsewhere
		int before = 0, after = 0;
		// Taps repeat, up to 40 times, until the sum of coins, gold bars, bucks and spin tokens
		// changes. With the ad used up by ShowAds, the box gives its free reward, which adds 1 or
		// 10 to that sum.
		for (int i = 0; i < 40 && after == before; i++) {
			before = cMasterPrefs.Instance.Coins + cMasterPrefs.Instance.GoldBars + cMasterPrefs.Instance.Dollars + cMasterPrefs.Instance.SpinTokens;
			new GameObject("flyingBox").AddComponent<eFlyingBoxClick>().SendMessage("OnClick");
			after = cMasterPrefs.Instance.Coins + cMasterPrefs.Instance.GoldBars + cMasterPrefs.Instance.Dollars + cMasterPrefs.Instance.SpinTokens;
		}
		Assert.Contains(after - before, new[] { 1, 10 });
		// After the reward the box can no longer be tapped.
		Assert.False(cHud.refs.flyingBox.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void APrizeCompletingItsSetOfColoursSetsOffFireworks()
	{
		StartTable();
		// Counts live objects whose name ends in Fireworks(Clone).
		Func<int> explosions = () => UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name.EndsWith("Fireworks(Clone)"));
		Collect("Prize_0_5_0(Clone)");
		Collect("Prize_0_5_1(Clone)");
		Engine.Run(2f);
		// Two of the three colours of prize 5 set off nothing.
		Assert.Equal(0, explosions());
		Collect("Prize_0_5_2(Clone)");
		Engine.Run(2f);
		// The third colour completes the set: its count is 1 and fireworks appear.
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 5, 2));
		Assert.True(explosions() > 0);
	}

	[Fact]
	public void TheEventRewardBankGivesRandomCoinsOrGoldBars()
	{
		StartTable();
		eEventPrizeClick prizeBtn = GameRun.Tap<eEventPrizeClick>();
		cEventRewardBankDlg bank = prizeBtn.rewardBankDlg;
		// The tap returns the handler, whose bank dialog the test drives next. Opening the bank
		// clears the flag that shows the event button.
		Assert.False(cMasterPrefs.Instance.ShouldShowEventRewardBtn);
		Button(bank.gameObject, "CoinsClicked");
		// Coins go from 100 to 125 or 150. Exactly one of the 25 and 50 markers is shown, and it
		// tells which amount was given.
		Assert.Equal(bank.coinReward25.activeSelf ? 125 : 150, cMasterPrefs.Instance.Coins);
		Assert.True(bank.coinReward25.activeSelf != bank.coinReward50.activeSelf);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
		// InitializeDlg resets the dialog so gold bars can be chosen as well, giving 10 or 20 bars
		// from none.
		bank.InitializeDlg();
		Button(bank.gameObject, "GoldBarsClicked");
		Assert.Equal(bank.goldBarReward10.activeSelf ? 10 : 20, cMasterPrefs.Instance.GoldBars);
		Button(bank.gameObject, "OkClicked");
		// OkClicked closes the dialog.
		Assert.False(bank.gameObject.activeSelf);
	}
}
