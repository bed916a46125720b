/*
 * Drives the coin lab screen through taps on eLabClick handlers and checks its slots, dialogs,
 * bucks and research timers against the upgrade and prize data. Each test begins with
 * GameRun.Start, which restores static state on a fresh prefs folder, so nothing carries between
 * tests, which run one at a time. Helpers seed prizes from the next level's recipe, read a slot's
 * references by position and detect an open dialog. Time passes only through Engine.Run or by
 * moving an upgrade's researchStartTime back, and the restart test reuses GameRun.prefsDir so
 * saved progress is reloaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoinLabTests
{
	/// <summary>
	/// Sets type, upgrade id and tab on the new handler before its frame runs, then clicks it and
	/// lets half a second of frames redraw the screen; the tab defaults to Chip.
	/// </summary>
	static void Tap(eLabClick.ButtonType type, int upgradeId = 0, UpgradeType tab = UpgradeType.Chip)
	{
		GameRun.Tap<eLabClick>(h => { h.type = type; h.upgradeId = upgradeId; h.tab = tab; });
	}

	/// <summary>
	/// The index is the slot's position in the tab's list, which need not be upgradeId - 1: the
	/// third special slot holds special 4.
	/// </summary>
	static pSlotReferences Slot(List<GameObject> slots, int index)
	{
		return slots[index].GetComponent<pSlotReferences>();
	}

	// the prizes of the upgrade's next research, less shortBy of the first one
	static void GivePrizes(UpgradeType type, int upgradeId, int tableId, int shortBy = 0)
	{
		// The recipe is fetched for the current level, so an upgrade at level 1 yields the recipe
		// that raises it to 2; its three prizes go in under colors 0, 1 and 2. Chip 1's first
		// prize count is 2, so shortBy 1 adds only one.
		mRecipe r = cData.GetRecipeForUpgrade(type, upgradeId, cUpgradesData.GetUpgradeLevel(type, upgradeId));
		for (int i = 0; i < r.prize1Count - shortBy; i++) cPrizeData.AddPrize(tableId, r.prize1, 0);
		for (int i = 0; i < r.prize2Count; i++) cPrizeData.AddPrize(tableId, r.prize2, 1);
		for (int i = 0; i < r.prize3Count; i++) cPrizeData.AddPrize(tableId, r.prize3, 2);
	}

	/// <summary>
	/// The returned state is live, so tests read slotState (0 idle, 1 researching in these asserts)
	/// and shift researchStartTime back to fake elapsed time.
	/// </summary>
	static mUpgradeState Upgrade(UpgradeType type, int upgradeId)
	{
		return cUpgradesData.GetUpgrade(type, upgradeId);
	}

	/// <summary>
	/// Both must hold: the dialog's first object is active and the lab's camera scroller receives
	/// no events while it is up.
	/// </summary>
	static bool DialogUp(GameObject[] dialog)
	{
		return dialog[0].activeSelf && cCoinLab.refs.camScroller.eventReceiverMask == 0;
	}

	[Fact]
	public void OpenLabShowsEachTabsSlotsWithLevelStarsRecipeAndCost()
	{
		GameRun.Start();
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Chip, 2);	// chip 2 at level 2
		// One of prize 1 in color 0 on table 0, which chip 1's slot counts as 1/2 below.
		cPrizeData.AddPrize(0, 1, 0);
		// Opening from outside lands on the karma tab: its first slot is shown and the coin tab's
		// is hidden.
		Tap(eLabClick.ButtonType.open);
		Assert.Equal(cUI.UI.coinLab, cUI.activeId);
		pUICoinLabReferences refs = cCoinLab.refs;
		Assert.True(refs.karma_slot_set[0].activeSelf);
		Assert.False(refs.coin_slot_set[0].activeSelf);
		// A fresh run starts with 10 bucks; the speed-up test spends from this balance.
		Assert.Equal("10", GameRun.Label("dollars"));

		Tap(eLabClick.ButtonType.tab, 0, UpgradeType.Chip);
		Assert.False(refs.karma_slot_set[0].activeSelf);
		pSlotReferences chip1 = Slot(refs.coin_slot_set, 0), chip2 = Slot(refs.coin_slot_set, 1);
		// Level 1 lights only the first of the level stars.
		Assert.Equal("Level 1", chip1.lblLevel.text);
		Assert.True(chip1.levelStars[0].activeSelf);
		Assert.False(chip1.levelStars[1].activeSelf);
		Assert.Equal("1/2", chip1.lblCount1.text);		// recipe of level 2: twice the base recipe
		Assert.Equal("0/2", chip1.lblCount2.text);
		Assert.True(chip1.checks[2].activeSelf);		// none of the third prize needed
		Assert.True(chip1.btnResearch.activeSelf);
		Assert.Equal("8", chip1.lblInstantCost.text);	// instant cost of level 2
		Assert.Equal("Level 2", chip2.lblLevel.text);
		Assert.True(chip2.levelStars[1].activeSelf);
		Assert.Equal("0/3", chip2.lblCount1.text);
		// Chip 2 sits at level 2, so it shows the next level's needs: 3 of its first prize and 11
		// bucks.
		Assert.Equal("11", chip2.lblInstantCost.text);

		// specials: the third slot is the fourth special
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Special, 4);
		// The special tab hides the coin slots in turn.
		Tap(eLabClick.ButtonType.tab, 0, UpgradeType.Special);
		Assert.False(refs.coin_slot_set[0].activeSelf);
		Assert.Equal("Level 2", Slot(refs.special_slot_set, 2).lblLevel.text);
		Assert.Equal("Level 1", Slot(refs.special_slot_set, 1).lblLevel.text);
		// The game's log goes to GameRun.log, so each test ends by checking nothing threw along
		// the way.
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ResearchTakesTheRecipesPrizesAndRunsRefusedWithItsDialogWhenShort()
	{
		GameRun.Start();
		GivePrizes(UpgradeType.Chip, 1, 0, 1);
		cUI.SetUI(cUI.UI.coinLab);
		Tap(eLabClick.ButtonType.tab, 0, UpgradeType.Chip);
		// One prize short: the research is refused, the need-recipe dialog opens and no prize is
		// taken.
		Tap(eLabClick.ButtonType.research, 1);
		Assert.True(DialogUp(cCoinLab.refs.dlgNeedRecipeRegular));
		Assert.Equal(0, Upgrade(UpgradeType.Chip, 1).slotState);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		// dialogOk closes the dialog and gives the scroller its events back.
		Tap(eLabClick.ButtonType.dialogOk);
		Assert.False(DialogUp(cCoinLab.refs.dlgNeedRecipeRegular));

		cPrizeData.AddPrize(0, 1, 0);
		Tap(eLabClick.ButtonType.research, 1);
		// With the missing prize added, research starts and both prize kinds of the recipe are
		// consumed.
		Assert.Equal(1, Upgrade(UpgradeType.Chip, 1).slotState);
		Assert.Equal(0, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		Assert.Equal(0, cPrizeData.GetCountForPrizeWithColor(0, 2, 1));
		pSlotReferences slot = Slot(cCoinLab.refs.coin_slot_set, 0);
		Assert.True(slot.fillBar.activeSelf);
		Assert.False(slot.btnResearch.activeSelf);
		// A running research shows its speed-up price in place of the research button.
		Assert.Equal("4", slot.lblSpeedUpCost.text);
		// The label counts down from 240 s, and the half second after the tap has already moved it
		// below 00:04:00.
		Assert.StartsWith("00:03:5", GameRun.Label("lblTime"));	// 4 minutes for level 2
		// The lab notification banner announces the started research under the upgrade's title.
		Assert.Equal("BONUS\nCHIP", cLabNotification.refs.title.text);
		Assert.True(cLabNotification.refs.bgStarted.activeSelf);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void SpeedUpAndInstantUpgradeSpendBucksRefusedWithTheNeedBucksDialog()
	{
		GameRun.Start();
		GivePrizes(UpgradeType.Chip, 1, 0);
		cUI.SetUI(cUI.UI.coinLab);
		Tap(eLabClick.ButtonType.tab, 0, UpgradeType.Chip);
		Tap(eLabClick.ButtonType.research, 1);
		// Speed-up pays and finishes the running research at once, so the slot is idle again at
		// level 2.
		Tap(eLabClick.ButtonType.speedUp, 1);
		Assert.Equal(6, cMasterPrefs.Instance.Dollars);	// 10 - speed up of level 2
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 1));
		Assert.Equal(0, Upgrade(UpgradeType.Chip, 1).slotState);
		Assert.Equal("6", GameRun.Label("dollars"));

		// 6 bucks fall short of chip 2's 8: the need-bucks dialog opens and level and balance
		// stay.
		Tap(eLabClick.ButtonType.instant, 2);	// 8 bucks
		Assert.True(DialogUp(cCoinLab.refs.dlgNeedDollarsRegular));
		Assert.Equal(1, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 2));
		Assert.Equal(6, cMasterPrefs.Instance.Dollars);
		Tap(eLabClick.ButtonType.dialogOk);

		// 6 + 2 is exactly the 8 needed, so a balance equal to the cost is accepted and ends at 0.
		cData.AddDollars(2);	// just enough
		Tap(eLabClick.ButtonType.instant, 2);
		Assert.Equal(0, cMasterPrefs.Instance.Dollars);
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 2));
		Assert.Equal("Level 2", Slot(cCoinLab.refs.coin_slot_set, 1).lblLevel.text);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ResearchCompletesOnTickWhenItsTimeIsUpAlsoAcrossARestart()
	{
		GameRun.Start();
		GivePrizes(UpgradeType.Karma, 1, 0);
		cUI.SetUI(cUI.UI.coinLab);
		Tap(eLabClick.ButtonType.research, 1);	// the karma tab
		// Leaving the lab means the research must be completed by the game's own tick, not the lab
		// screen.
		Tap(eLabClick.ButtonType.back);
		Upgrade(UpgradeType.Karma, 1).researchStartTime -= 230;	// of 240 s
		// 230 s plus the 2 s run leave about 8 s, so the research is still running.
		Engine.Run(2f);
		Assert.Equal(1, Upgrade(UpgradeType.Karma, 1).slotState);

		// Ten more seconds pass its 240 s without a frame; the upgrades are saved and the app
		// paused before restarting on the same prefs.
		Upgrade(UpgradeType.Karma, 1).researchStartTime -= 10;
		cMasterPrefs.Instance.SaveUpgrades(UpgradeType.Karma);
		Engine.Broadcast("OnApplicationPause", true);
		// The restart reloads the saved upgrades and completes the research there, on the main
		// menu, with the completed banner for level 2.
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 1));
		Assert.Equal(0, Upgrade(UpgradeType.Karma, 1).slotState);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.Equal("COIN\nSHIELD", cLabNotification.refs.title.text);
		Assert.Equal("2", cLabNotification.refs.level.text);
		Assert.True(cLabNotification.refs.bgCompleted.activeSelf);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void OfferNotificationsShowTheirRewardOnTheOpenScreenInTurn()
	{
		GameRun.Start();
		cUI.SetUI(cUI.UI.coinLab);
		// 10 plus 5 gives the 15 checked after a second of the banner.
		cData.AddDollars(5);
		// The banner only shows the reward; the balance was already credited.
		cLabNotification.showOfferNotification(5, RewardType.Bucks);
		Engine.Run(1f);
		Assert.Equal("15", GameRun.Label("dollars"));
		Assert.True(cLabNotification.refs.bucksOffer.activeSelf);
		Assert.Equal("5", cLabNotification.refs.bucksCount.text);
		Assert.False(cLabNotification.refs.coinsOffer.activeSelf);

		cUI.SetUI(cUI.UI.mainMenu);
		cData.AddCoins(200);
		// The coins offer queues while the bucks banner is still up.
		cLabNotification.showOfferNotification(200, RewardType.Coins);
		Assert.Equal("300", GameRun.Label("coinText"));
		Engine.Run(4f);	// the first slides out after 5 s, the next comes in
		Assert.True(cLabNotification.refs.coinsOffer.activeSelf);
		Assert.False(cLabNotification.refs.bucksOffer.activeSelf);
		Assert.Equal("200", cLabNotification.refs.coinsCount.text);
		// Five more seconds slide the coins banner out too; with nothing queued the banner is
		// hidden and notificationBusy clears.
		Engine.Run(5f);
		Assert.False(cLabNotification.uiLabNotification.activeSelf);
		Assert.False(cLabNotification.notificationBusy);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	/// <summary>
	/// Raises one level at a time; an upgrade already at or above level is left as it is.
	/// </summary>
	static void SetLevel(UpgradeType type, int upgradeId, int level)
	{
		while (cUpgradesData.GetUpgradeLevel(type, upgradeId) < level)
			cUpgradesData.IncrementUpgradeLevel(type, upgradeId);
	}

	[Fact]
	public void SlotsShowReadyLockedAndMaxedOutTheLastInstantUpgradeMaxesOut()
	{
		GameRun.Start();
		GivePrizes(UpgradeType.Karma, 1, 0);
		GivePrizes(UpgradeType.Karma, 5, 0);	// the tornado's slot opens with its quest card
		// Karma 2 at level 9 is one below the cap of 10, so its instant upgrade maxes it out.
		SetLevel(UpgradeType.Karma, 2, 9);
		cData.AddDollars(22);	// 32: the instant upgrade to level 10
		Tap(eLabClick.ButtonType.open);
		List<GameObject> slots = cCoinLab.refs.karma_slot_set;
		// bgNeon marks a slot ready to research; karma 5 has its prizes too but stays dark,
		// showing its quest button instead of unlock states.
		Assert.True(Slot(slots, 0).bgNeon.activeSelf);
		Assert.False(Slot(slots, 4).bgNeon.activeSelf);
		Assert.True(Slot(slots, 4).btnQuest.activeSelf);
		Assert.False(Slot(slots, 4).unlockStates.activeSelf);
		Assert.Equal("32", Slot(slots, 1).lblInstantCost.text);

		// The instant upgrade spends all 32: the slot shows all ten stars and the maxed-out mark,
		// hides both buttons and ticks every prize check.
		Tap(eLabClick.ButtonType.instant, 2, UpgradeType.Karma);
		Assert.Equal(0, cMasterPrefs.Instance.Dollars);
		pSlotReferences maxed = Slot(slots, 1);
		Assert.Equal("Level 10", maxed.lblLevel.text);
		Assert.True(maxed.levelStars[9].activeSelf);
		Assert.True(maxed.maxedOut.activeSelf);
		Assert.False(maxed.btnResearch.activeSelf);
		Assert.False(maxed.btnInstant.activeSelf);
		Assert.True(maxed.checks[0].activeSelf && maxed.checks[1].activeSelf && maxed.checks[2].activeSelf);

		// Starting karma 1's research takes the neon off its slot.
		Tap(eLabClick.ButtonType.research, 1, UpgradeType.Karma);
		Assert.False(Slot(slots, 0).bgNeon.activeSelf);
		Assert.True(Slot(slots, 0).checks[0].activeSelf);	// a running research needs no prizes
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ResearchTakesTheNextLevelsTimeTheOpenLabCountsItDownAndReloadsWhenDone()
	{
		GameRun.Start();
		SetLevel(UpgradeType.Special, 4, 3);	// its research to level 4 takes 960 s
		GivePrizes(UpgradeType.Special, 4, 0);
		cUI.SetUI(cUI.UI.coinLab);
		Tap(eLabClick.ButtonType.tab, 0, UpgradeType.Special);
		Tap(eLabClick.ButtonType.research, 4);
		// Special 4 sits in the third special slot.
		pSlotReferences slot = Slot(cCoinLab.refs.special_slot_set, 2);
		// 960 s less the half second after the tap reads 00:15:5x; speed-up costs 8 bucks at this
		// level.
		Assert.StartsWith("00:15:5", slot.lblTime.text);
		Assert.Equal("8", slot.lblSpeedUpCost.text);

		// 480 s is half of 960, so the label reads 00:07:5x and the fill bar sits near 0.5 while
		// research goes on.
		Upgrade(UpgradeType.Special, 4).researchStartTime -= 480;
		Engine.Run(1.5f);
		Assert.StartsWith("00:07:5", slot.lblTime.text);
		Assert.InRange(slot.fillBar.GetComponent<UIFilledSprite>().fillAmount, 0.49f, 0.52f);
		Assert.Equal(1, Upgrade(UpgradeType.Special, 4).slotState);

		// Another 480 s reach the full 960: the open lab completes it and redraws, so special 4
		// reads level 4 with its research button back and special 1 is unchanged.
		Upgrade(UpgradeType.Special, 4).researchStartTime -= 480;
		Engine.Run(1.5f);
		Assert.Equal(0, Upgrade(UpgradeType.Special, 4).slotState);
		Assert.Equal("Level 4", slot.lblLevel.text);
		Assert.False(slot.fillBar.activeSelf);
		Assert.True(slot.btnResearch.activeSelf);
		Assert.Equal("Level 1", Slot(cCoinLab.refs.special_slot_set, 1).lblLevel.text);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}
}
