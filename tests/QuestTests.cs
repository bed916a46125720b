/*
 * Exercises the quest map and its cards through the game's tap handlers, starting each test from a
 * new game and in places restarting from the saved prefs directory. The helpers open the map and
 * tap an island named by its handler's object. TapCell taps a card cell by its cellId, which runs
 * 1 to 12. Back returns from a screen a cell opened. RevealAllBut unlocks cells directly in
 * cQuestData by 0-based index, so a card can be left one cell short and then finished by a real
 * tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The quest map, its cards and their cells, through the game's own handlers (cQuest, cQuestCard, cQuestData).
public class QuestTests
{
	/// <summary>
	/// These values are the card states as GetCardStateInfo returns them in these tests.
	/// </summary>
	const int Locked = 0, InProgress = 1, Revealed = 2;

	static void OpenMap()
	{
		GameRun.Tap<eQuestClicked>();
	}

	static void TapIsland(string name)
	{
		// The island handler is told which island was tapped by the name given to its game object.
		GameRun.Tap<eQuestIslandClick>(h => h.gameObject.name = name);
	}

	// the cell of the open card, as the player taps it
	static void TapCell(int cellId)
	{
		// Single fails unless exactly one cell of the open card has this id. SendMessage then
		// reaches its OnClick as a tap would.
		Object.FindObjectsOfType(typeof(eQuestCellClick)).Cast<eQuestCellClick>().Single(c => c.cellId == cellId).SendMessage("OnClick");
		// Half a second lets the cell's dialog or reveal settle before the asserts.
		Engine.Run(0.5f);
	}

	// the screen the card sent the player to closes (asking for the main menu): back to the card
	static void Back()
	{
		cUI.SetUI(cUI.UI.mainMenu);
		Engine.Run(0.1f);
	}

	static void RevealAllBut(int tier, int keptCellId)
	{
		// Data indices run 0 to 11 while cellId runs 1 to 12, hence keptCellId - 1. Keeping cellId
		// 4 leaves index 3 locked, and passing 0 matches no index, so the whole card is revealed.
		for (int i = 0; i < 12; i++)
			if (i != keptCellId - 1)
				cQuestData.UnlockCell(tier, i);
	}

	static void AssertClean()
	{
		// Matches "Exception:" with the colon, so a log line that only contains the word does not
		// fail the test.
		Assert.DoesNotContain("Exception:", GameRun.log.ToString());
	}

	[Fact]
	public void QuestMapShowsLocksTicksAndArrowsAndCloses()
	{
		GameRun.Start();
		OpenMap();
		pQuestReferences refs = cQuest.refs;
		Assert.Equal(cUI.UI.quest, cUI.activeId);
		// On a new game the cannon card (1) is in progress. The shield lock shows, the cannon has
		// no tick, and the arrow to the cannon is the one shown rather than the jungle arrow or
		// the castle effect.
		Assert.True(refs.shieldLock.activeSelf);
		Assert.False(refs.cannonTick.gameObject.activeSelf);
		Assert.True(refs.arrowOcean_Cannon.activeSelf);
		Assert.False(refs.arrowJungle.activeSelf);
		Assert.False(refs.castleJungleUnlockPFX.activeSelf);
		GameRun.Tap<eQuestCloseClick>();
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		AssertClean();
	}

	[Fact]
	public void OceanMapScrollsInThenLetsThePlayerDragIt()
	{
		GameRun.Start();
		// Before the map opens, the panel gets a TweenPosition that reports back to the panel
		// itself and the scroll animation, so opening plays the scroll-in.
		GameObject panel = GameObject.Find("quest_references").GetComponent<pQuestReferences>().subPanel.gameObject;
		panel.AddComponent<TweenPosition>().eventReceiver = panel;		// the scene's map panel
		panel.AddComponent<eScrollAnimation>();
		OpenMap();
		// Right after opening, the clip range sits at x 40 and dragging is off. After a second of
		// frames the panel can be dragged.
		Assert.Equal(40f, cQuest.refs.subPanel.clipRange.x);
		Assert.False(panel.GetComponent<UIDraggablePanel>().enabled);
		Engine.Run(1f);
		Assert.True(panel.GetComponent<UIDraggablePanel>().enabled);
		AssertClean();
	}

	[Fact]
	public void IslandOpensItsCardWithTheCellsOfTheEconomyAndTheCardCloses()
	{
		GameRun.Start();
		OpenMap();
		TapIsland("island_cannon");
		Assert.Equal(cUI.UI.questCard, cUI.activeId);
		Assert.Equal(12, Object.FindObjectsOfType(typeof(eQuestCellClick)).Length);
		Assert.Equal("10", GameRun.Label("cell_4"));		// 10 gold bars
		Assert.Equal("0/1", GameRun.Label("cell_2"));		// 1 prize, none yet
		// Progress counts revealed cells out of 12. Its label is gone once the card closes back to
		// the map.
		Assert.Equal("0 / 12", GameRun.Label("lblProgress"));
		GameRun.Tap<eQuestCardCloseClick>();
		Assert.Equal(cUI.UI.quest, cUI.activeId);
		Assert.Null(GameRun.Label("lblProgress"));
		AssertClean();
	}

	[Fact]
	public void PaidCellIsRevealedAndKeptThroughARestart()
	{
		GameRun.Start();
		// 12 gold bars against the cell's 10 leaves 2, checked both in the prefs and on the card's
		// gold bar label.
		cData.AddGoldbars(12);
		OpenMap();
		TapIsland("island_cannon");
		TapCell(4);
		Assert.Equal(2, cMasterPrefs.Instance.GoldBars);
		Assert.Null(GameRun.Label("cell_4"));
		Assert.Equal("1 / 12", GameRun.Label("lblProgress"));
		Assert.Equal("2", GameRun.Label("lblGoldBars"));
		Engine.Broadcast("OnApplicationPause", true);
		GameRun.Start(GameRun.prefsDir);
		// After the restart the data is read by index, so tapped cell 4 of card 1 is index 3.
		Assert.True(cQuestData.IsCellUnLocked(1, 3));
		Assert.Equal(1, cQuestData.GetUnlockedCellsCount(1));
		AssertClean();
	}

	[Fact]
	public void CompletedCardUnlocksItsPowerUpAndTheMapShowsItsTick()
	{
		GameRun.Start();
		// Every cannon cell but cell 4 is revealed in the data. Paying its 10 gold bars completes
		// the card.
		RevealAllBut(1, 4);
		cData.AddGoldbars(10);
		OpenMap();
		TapIsland("island_cannon");
		TapCell(4);
		Assert.True(cQuestData.IsCardRevealed(cQuestData.cCard_Cannon));
		// Completion sets the quest fireworks flag. Closing the card shows the cannon tick, drops
		// the shield lock and turns on the ocean arrow to the shield.
		Assert.True(cFireworks.isQuestFireWork);
		GameRun.Tap<eQuestCardCloseClick>();
		Assert.True(cQuest.refs.cannonTick.gameObject.activeSelf);
		Assert.False(cQuest.refs.shieldLock.activeSelf);
		Assert.True(cQuest.refs.arrowOcean_Shield.activeSelf);
		AssertClean();
	}

	[Fact]
	public void CellKindsTakeWhatTheyAskOrOnlyNeedItReached()
	{
		GameRun.Start();
		// Enough for each cell tapped below: 5 bucks, 3 diamonds, two yellow prize 1 and a coin
		// score of 250 against the 200 asked.
		cData.AddDollars(5);
		cData.AddDiamond(3);
		cPrizeData.AddPrize(0, 1, 0);
		cPrizeData.AddPrize(0, 1, 0);
		cMasterPrefs.Instance.CoinScore = 250;
		OpenMap();
		TapIsland("island_cannon");
		int bucks = cMasterPrefs.Instance.Dollars;
		TapCell(7);		// 5 bucks
		TapCell(12);	// 1 diamond
		TapCell(2);		// 1 yellow prize 1
		TapCell(1);		// coin score 200
		TapCell(6);		// coin chip 1 at level 1
		Assert.Equal(bucks - 5, cMasterPrefs.Instance.Dollars);
		Assert.Equal(2, cMasterPrefs.Instance.Diamonds);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		// Bucks, one diamond and one prize are taken, but the coin score cell and the chip cell
		// only check the value was reached: the score stays 250 and the chip stays at level 1.
		Assert.Equal(250, cMasterPrefs.Instance.CoinScore);
		Assert.Equal(1, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 1));
		Assert.Equal("5 / 12", GameRun.Label("lblProgress"));
		TapCell(7);		// a revealed cell is not paid twice
		Assert.Equal(bucks - 5, cMasterPrefs.Instance.Dollars);
		AssertClean();
	}

	[Fact]
	public void LackingCellShowsWhatIsMissingAndSendsThePlayerWhereToGetIt()
	{
		GameRun.Start();
		// Keeping cellId 0 keeps nothing, so the cannon card is complete and the shield card is
		// the one in progress.
		RevealAllBut(1, 0);
		OpenMap();
		TapIsland("island_shield");
		pQuestDialogReferences dlg = cQuest.dlgRefs;

		TapCell(4);		// 20 gold bars, none
		// Short of gold bars, the cell shows a dialog with the 20 needed and raises the blocker.
		// The OK handler is placed under the gold bar dialog before the tap that goes to the shop.
		Assert.Equal("20", dlg.countGoldBars.text);
		Assert.True(dlg.blocker.activeSelf);
		GameRun.Tap<eQuestDialogOkClick>(h => h.transform.parent = dlg.goldBarsDialog.transform);
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Back();
		Assert.Equal(cUI.UI.questCard, cUI.activeId);
		// Back on the card, all 12 cells are still there to tap.
		Assert.Equal(12, Object.FindObjectsOfType(typeof(eQuestCellClick)).Length);

		TapCell(2);		// 2 yellow prizes 5
		// The prize dialog's sprite name matches the asked prize 5 in colour 0, with the count 2.
		Assert.Equal("prize_5_0", dlg.prize_img.spriteName);
		Assert.Equal("2", dlg.count.text);
		GameRun.Tap<eDialogPrizeClick>(h => h.type = eDialogPrizeClick.PrizeType.prize);
		Assert.Equal(cUI.UI.prizeCabinet, cUI.activeId);
		Back();

		TapCell(12);	// 2 diamonds, none
		Assert.Equal("2", dlg.countDiamonds.text);
		GameRun.Tap<eDialogPrizeClick>(h => h.type = eDialogPrizeClick.PrizeType.Diamond);
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		Back();
		// None of the cells the player could not pay for got revealed by these visits.
		Assert.Equal(0, cQuestData.GetUnlockedCellsCount(2));
		AssertClean();

		TapCell(9);		// karma 1 at level 2: one star still to get
		// For a chip cell, the dialog shows the chip icon and one star object per level. For level
		// 2, star 0 is hidden and star 1 holds a "star" and a "silver_star_big" sprite, counting
		// inactive children too.
		Assert.Equal("img_icon_karma_1", dlg.chip_img.spriteName);
		Assert.False(dlg.stars[0].activeSelf);
		Assert.True(dlg.stars[1].activeSelf);
		Assert.Equal(new string[] { "star", "silver_star_big" }, dlg.stars[1].GetComponentsInChildren<UISprite>(true).Select(s => s.spriteName));
		dlg.upgradeNowClickScript.type = eDialogPrizeClick.PrizeType.chip;		// as the scene sets the dialog's button
		dlg.upgradeNowClickScript.SendMessage("OnClick");
		Assert.Equal(cUI.UI.coinLab, cUI.activeId);
	}

	[Fact]
	public void CoinScoreCellIsBoughtWithAKeyOnlyWhenPaid()
	{
		GameRun.Start();
		OpenMap();
		TapIsland("island_cannon");
		TapCell(1);		// coin score 200, none
		// The coin dialog shows the 200 asked. Without an armed purchase the key buy closes it and
		// the cell stays locked.
		Assert.Equal("200", cQuest.dlgRefs.countCoins.text);
		GameRun.Tap<eDialogPrizeClick>(h => h.type = eDialogPrizeClick.PrizeType.CoinScore);
		Assert.False(cQuest.dlgRefs.CoinDialog.activeSelf);
		Assert.False(cQuestData.IsCellUnLocked(1, 0));
		TapCell(1);
		// With one purchase armed, the same buy reveals the cell while the coin score, 0 on a new
		// game, stays 0.
		MSShopManager.TestSucceedNextPurchase();
		GameRun.Tap<eDialogPrizeClick>(h => h.type = eDialogPrizeClick.PrizeType.CoinScore);
		Assert.True(cQuestData.IsCellUnLocked(1, 0));
		Assert.Equal("1 / 12", GameRun.Label("lblProgress"));
		Assert.Equal(0, cMasterPrefs.Instance.CoinScore);
		AssertClean();
	}

	[Fact]
	public void CardStatesFollowTheCellsAndUnlockTheNextCards()
	{
		GameRun.Start();
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(1));
		Assert.Equal(Locked, cQuestData.GetCardStateInfo(2));
		// Unlocking index 11 sets bit 11 of the cannon card's saved value: 1 << 11 = 2048.
		cQuestData.UnlockCell(1, 11);
		Assert.Equal(2048, cMasterPrefs.Instance.QuestCardCannon);		// a bit per cell
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(1));
		Assert.Equal(Locked, cQuestData.GetCardStateInfo(2));
		// The in-progress id is card 1 on the first table and -1 on the jungle while no jungle
		// card is open.
		Assert.Equal(1, cQuestData.GetCurrentCardInProgressId((int)TableType.TT_First));
		// Keeping cellId 12 keeps index 11, which is already unlocked above, so card 1 is now
		// fully revealed and card 2 moves to in progress.
		RevealAllBut(1, 12);
		Assert.Equal(Revealed, cQuestData.GetCardStateInfo(1));
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(2));
		Assert.Equal(Locked, cQuestData.GetCardStateInfo(5));
		Assert.Equal(-1, cQuestData.GetCurrentCardInProgressId((int)TableType.TT_Jungle));
		// Finishing card 2 the same way opens cards 3 and 5 but not 6, and the jungle's
		// in-progress id becomes 5.
		RevealAllBut(2, 0);
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(3));	// the shield opens the dozer and the jungle's first card
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(5));
		Assert.Equal(Locked, cQuestData.GetCardStateInfo(6));
		Assert.Equal(5, cQuestData.GetCurrentCardInProgressId((int)TableType.TT_Jungle));
		Assert.Equal(2, cQuestData.GetUnlockedQuestCardsCount());
		// After saving and reloading, card 2 is still revealed, card 5 in progress and card 4
		// locked.
		Engine.Broadcast("OnApplicationPause", true);
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(Revealed, cQuestData.GetCardStateInfo(2));
		Assert.Equal(InProgress, cQuestData.GetCardStateInfo(5));
		Assert.Equal(Locked, cQuestData.GetCardStateInfo(4));
	}

	[Fact]
	public void LockedIslandsShowTheirLockOrTheJungleCastleDialog()
	{
		GameRun.Start();
		OpenMap();
		pQuestDialogReferences dlg = cQuest.dlgRefs;
		// The shield island, still locked, opens its card screen with the lock icon over it.
		TapIsland("island_shield");		// the card shows under the lock icons
		Assert.True(dlg.lockedIslandIcon.activeSelf);
		Assert.Equal(cUI.UI.questCard, cUI.activeId);
		eLockIconTap lockTap = GameRun.Tap<eLockIconTap>();		// too early: the lock is still coming in
		Assert.Equal(cUI.UI.questCard, cUI.activeId);
		// Sending OnClick again once the lock has come in returns to the map and hides both the
		// lock icon and the blocker.
		lockTap.SendMessage("OnClick");
		Engine.Run(0.5f);
		Assert.Equal(cUI.UI.quest, cUI.activeId);
		Assert.False(dlg.lockedIslandIcon.activeSelf);
		Assert.False(dlg.blocker.activeSelf);

		// The pigmy island stays on the map while the jungle is closed, showing the jungle-locked
		// dialog behind the blocker. Closing the dialog hides both.
		TapIsland("island_pigme");		// no card: the jungle is closed
		Assert.Equal(cUI.UI.quest, cUI.activeId);
		Assert.True(dlg.blocker.activeSelf);
		GameRun.Tap<eQuestDialogCloseClick>(h => h.transform.parent = dlg.jungleLockedDialog.transform);
		Assert.False(dlg.jungleLockedDialog.activeSelf);
		Assert.False(dlg.blocker.activeSelf);
		// Tapping the jungle castle keeps the first table and shows the locked dialog again.
		TapIsland("island_jungle_castle");
		Assert.Equal((int)TableType.TT_First, cMasterPrefs.Instance.TableId);
		Assert.True(dlg.jungleLockedDialog.activeSelf);
		AssertClean();
	}

	[Fact]
	public void ShieldCardOpensTheJungleTableWhoseMapPointsAtItsCards()
	{
		GameRun.Start();
		// Card 1 fully revealed, card 2 all but cell 4 (index 3), and 20 gold bars to pay for that
		// cell.
		RevealAllBut(1, 0);
		RevealAllBut(2, 4);
		cData.AddGoldbars(20);
		OpenMap();
		TapIsland("island_shield");
		pQuestDialogReferences dlg = cQuest.dlgRefs;
		// The unlocked dialog is hidden first, so that its showing after the completing tap can be
		// checked.
		dlg.jungleUnlockedDialog.SetActive(false);
		TapCell(4);		// 20 gold bars: the shield card is complete
		Assert.True(dlg.jungleUnlockedDialog.activeSelf);
		GameRun.Tap<eQuestDialogOkClick>(h => h.transform.parent = dlg.jungleUnlockedDialog.transform);
		Assert.False(dlg.jungleUnlockedDialog.activeSelf);
		GameRun.Tap<eQuestCardCloseClick>();
		// Back on the map, the jungle arrow and the castle unlock effect show. A castle tap then
		// loads SceneJungle within a second of frames and lands on the main menu.
		Assert.True(cQuest.refs.arrowJungle.activeSelf);
		Assert.True(cQuest.refs.castleJungleUnlockPFX.activeSelf);
		TapIsland("island_jungle_castle");
		Engine.Run(1f);
		Assert.Equal("SceneJungle", Application.loadedLevelName);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		OpenMap();
		// On the jungle table the map points at the pigmy card, keeps the ocean arrow, hides the
		// tornado arrow and stops the castle effect.
		Assert.True(cQuest.refs.arrowJungle_Pigmy.activeSelf);
		Assert.False(cQuest.refs.arrowOcean_Tornado.activeSelf);
		Assert.True(cQuest.refs.arrowOcean.activeSelf);
		Assert.False(cQuest.refs.castleJungleUnlockPFX.activeSelf);
		AssertClean();
	}
}
