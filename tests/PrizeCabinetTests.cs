/*
 * Drives the prize cabinet screen through its own buttons. OpenWith starts a new game, adds prizes
 * given as table, prize, colour triples and opens the cabinet. TapSlot sells as a slot tap would.
 * Each test then checks the saved counts, the coin and buck counters and the labels. One test
 * pauses the app and restarts from the saved prefs directory to see that a sale was kept.
 */
using UnityEngine;
using Xunit;

public class PrizeCabinetTests
{
	// Card 1 of the ocean table (in progress at the start) needs prize 1 yellow; nothing needs prize 5 red.
	static pUIPrizeCabinetReferences OpenWith(params int[] tablePrizeColor)
	{
		GameRun.Start();
		// Steps through the arguments three at a time, one AddPrize per triple. An empty call adds
		// nothing, which is how CloseGoesBackToTheTable opens an empty cabinet.
		for (int i = 0; i < tablePrizeColor.Length; i += 3)
			cPrizeData.AddPrize(tablePrizeColor[i], tablePrizeColor[i + 1], tablePrizeColor[i + 2]);
		cUI.SetUI(cUI.UI.prizeCabinet);
		// Half a second of frames lets the cabinet finish opening before its references and labels
		// are read.
		Engine.Run(0.5f);
		return cPrizeCabinet.pcRefs;
	}

	// The cabinet's slot buttons are in the scene before the player taps them (their Start has run).
	static void TapSlot(int prizeId, int colorId, int tableId)
	{
		eSellPrizeBtn slot = new GameObject("slot").AddComponent<eSellPrizeBtn>();
		slot.prizeId = prizeId;
		slot.colorId = colorId;
		slot.tableId = tableId;
		// One short run lets the slot's Start happen with its ids already set, as a scene slot
		// would have them, before the click is sent by name.
		Engine.Run(0.1f);
		slot.gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);
	}

	[Fact]
	public void OpenShowsEachTablesPrizesByColourAndTheScrollSwitchesCabinets()
	{
		// The triples add two blue (colour 1) prize 2 on the ocean table 0 and one red (colour 2)
		// prize 3 on the jungle table 1. Labels are indexed one below the prize id, so prize 2 is
		// read from "…Counts1" and prize 3 from "…Counts2".
		pUIPrizeCabinetReferences refs = OpenWith(0, 2, 1, 0, 2, 1, 1, 3, 2);
		Assert.Equal("2", GameRun.Label("oceanBlueCounts1"));
		Assert.Equal("0", GameRun.Label("oceanYellowCounts1"));
		Assert.Equal("1", GameRun.Label("jungleRedCounts2"));
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("lblCoins"));
		Assert.True(refs.oceanTxtrs.activeSelf && !refs.jungleTxtrs.activeSelf);

		// The scroll component is added by hand and given a frame to start. Each button then gets
		// 1.5 s for the switch before the two tables' texture groups are compared.
		ePrizeCabinateScroll scroll = new GameObject("scroll").AddComponent<ePrizeCabinateScroll>();
		Engine.Run(0.1f);
		scroll.OnClickRightBtn();
		Engine.Run(1.5f);
		Assert.True(refs.jungleTxtrs.activeSelf && !refs.oceanTxtrs.activeSelf);
		scroll.OnClickLeftBtn();
		Engine.Run(1.5f);
		Assert.True(refs.oceanTxtrs.activeSelf && !refs.jungleTxtrs.activeSelf);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void SellingAPrizeLowersItsCountAndAddsItsCoinsAndBucks()
	{
		// Two red prize 5 on the ocean table. No card asks for it, so one tap sells straight away,
		// with no confirmation.
		OpenWith(0, 5, 2, 0, 5, 2);
		int coins = cMasterPrefs.Instance.Coins, bucks = cMasterPrefs.Instance.Dollars;
		TapSlot(5, 2, 0);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 5, 2));
		// One ocean red prize 5 sells for 100 coins and 3 bucks, and each shows as a floating "+"
		// label.
		Assert.Equal(coins + 100, cMasterPrefs.Instance.Coins);
		Assert.Equal(bucks + 3, cMasterPrefs.Instance.Dollars);
		Assert.Equal("1", GameRun.Label("oceanRedCounts4"));
		Assert.Equal((coins + 100).ToString(), GameRun.Label("lblCoins"));
		Assert.Equal("+100", GameRun.Label("floatingCoins"));
		Assert.Equal("+3", GameRun.Label("floatingBucks"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());

		// The restart from the same prefs directory must bring back the lowered count and the
		// coins, so the pause broadcast is expected to have saved them.
		Engine.Broadcast("OnApplicationPause", true);
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 5, 2));
		Assert.Equal(coins + 100, cMasterPrefs.Instance.Coins);
	}

	[Fact]
	public void APrizeTheQuestNeedsIsSoldOnlyOnceConfirmed()
	{
		// Yellow prize 1 is what the in-progress card needs, so a tap opens the confirmation
		// dialog and leaves the count at 2.
		pUIPrizeCabinetReferences refs = OpenWith(0, 1, 0, 0, 1, 0);
		int coins = cMasterPrefs.Instance.Coins, bucks = cMasterPrefs.Instance.Dollars;
		TapSlot(1, 0, 0);
		Assert.True(refs.sellConfirmationDialog.activeSelf);
		Assert.Equal(2, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		// Cancel closes the dialog and sells nothing.
		GameRun.Tap<eConfirmCancel>();
		Assert.False(refs.sellConfirmationDialog.activeSelf);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);

		TapSlot(1, 0, 0);
		// Confirm sells one. An ocean yellow prize 1 gives 5 coins and 1 buck, and the floating +5
		// is gone after another half second.
		GameRun.Tap<eConfirmSell>();
		Assert.False(refs.sellConfirmationDialog.activeSelf);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		Assert.Equal(coins + 5, cMasterPrefs.Instance.Coins);
		Assert.Equal(bucks + 1, cMasterPrefs.Instance.Dollars);
		Assert.Equal("+5", GameRun.Label("floatingCoins"));
		Engine.Run(0.5f);
		Assert.Equal("1", GameRun.Label("oceanYellowCounts0"));
		Assert.Null(GameRun.Label("floatingCoins"));

		// the dialog's own yes/no buttons
		TapSlot(1, 0, 0);
		// The dialog's No keeps the count at 1. Yes sells the last one, so coins end at start plus
		// 10, two sales of 5.
		GameRun.Tap<eDialogClick>(h => h.type = eDialogClick.Type.No);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		TapSlot(1, 0, 0);
		GameRun.Tap<eDialogClick>(h => h.type = eDialogClick.Type.Yes);
		Assert.Equal(0, cPrizeData.GetCountForPrizeWithColor(0, 1, 0));
		Assert.Equal(coins + 10, cMasterPrefs.Instance.Coins);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void JunglePrizesSellForTwiceAndAPrizeNotHeldGivesNothing()
	{
		OpenWith(1, 2, 1);
		int coins = cMasterPrefs.Instance.Coins, bucks = cMasterPrefs.Instance.Dollars;
		// One jungle blue prize 2 sells for 40 coins and 4 bucks.
		TapSlot(2, 1, 1);
		Assert.Equal(coins + 40, cMasterPrefs.Instance.Coins);
		Assert.Equal(bucks + 4, cMasterPrefs.Instance.Dollars);

		// A second tap with none left keeps the count at 0, adds no coins and still floats "+0".
		TapSlot(2, 1, 1);
		Assert.Equal(0, cPrizeData.GetCountForPrizeWithColor(1, 2, 1));
		Assert.Equal(coins + 40, cMasterPrefs.Instance.Coins);
		Assert.Equal("+0", GameRun.Label("floatingCoins"));
		Assert.Equal("0", GameRun.Label("jungleBlueCounts1"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void CloseGoesBackToTheTable()
	{
		// No prizes added. The close button returns to the main menu, hides the cabinet root and
		// refreshes the table's coin label.
		OpenWith();
		GameRun.Tap<ePCCloseClicked>();
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.False(cUI.refs.uiPrizeCabinet.activeSelf);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
	}
}
