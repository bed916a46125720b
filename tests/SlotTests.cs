/*
 * Plays the slot machine through its handlers. Open starts a game with no weekend sale, adds gold
 * bars and reaches the machine through the prize dialog's diamond button. Spin fixes the outcome
 * by replacing cSlot.reelsList before tapping spin, then waits out the spin and the win animation.
 * Counters and Change snapshot six saved counters and print their differences as one string. The
 * pay table and the bet tests compare whole rows with that string. Bets start at 10 gold bars, and
 * eBet and eBetBucks cycle the amount and switch the currency.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlotTests
{
	static cMasterPrefs P { get { return cMasterPrefs.Instance; } }

	// A new game with the slot machine opened from the quest card's prize dialog.
	static void Open(int goldBars)
	{
		GameRun.Start();
		cSaleSettings.isWeekendSale = 0;
		cData.AddGoldbars(goldBars);
		GameRun.Tap<eDialogPrizeClick>(h => h.type = eDialogPrizeClick.PrizeType.Diamond);
	}

	// Spins with reels that stop on the given symbols, until the win animation has played.
	static void Spin(string line)
	{
		// Splits on spaces, so "bell_1 cherry_1 lemon_1" becomes three one-symbol strips, one for
		// each reel.
		cSlot.reelsList = line.Split(' ').Select(s => new string[] { s }).ToList();
		GameRun.Tap<eSlotSpinClick>();
		// Waits at most 40 half-second runs (20 s of game time) while spinning, then 6 s more for
		// the win animation and any dialog.
		for (int i = 0; i < 40 && cSlot.isSpinning; i++)
			Engine.Run(0.5f);
		Engine.Run(6f);
	}

	static int[] Counters()
	{
		// Order is coins, bucks, gold bars, potions, spin tokens, diamonds, the column order of
		// the pay table.
		return new int[] { P.Coins, P.Dollars, P.GoldBars, P.InstantKarmaCount, P.SpinTokens, P.Diamonds };
	}

	static string Change(int[] before)
	{
		int[] after = Counters();
		// Coins up 15 and gold bars down 10 gives "15 0 -10 0 0 0".
		return string.Join(" ", Enumerable.Range(0, after.Length).Select(i => (after[i] - before[i]).ToString()));
	}

	static bool Shown(GameObject go)
	{
		// activeSelf, so only the object's own flag counts, whatever its parents.
		return go.activeSelf;
	}

	[Fact]
	public void OpensWithItsCounters()
	{
		Open(30);
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		Assert.Equal("30", GameRun.Label("lblGoldBars"));
		Assert.Equal(P.Coins.ToString(), GameRun.Label("lblCoins"));
		Assert.Equal(P.Dollars.ToString(), GameRun.Label("lblBucks"));
		Assert.Equal(P.SpinTokens.ToString(), GameRun.Label("lblTokens"));
		Assert.Equal("10", GameRun.Label("lblBetAmount"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void BetsCycleInGoldBarsAndInBucks()
	{
		Open(0);
		List<string> shown = new List<string>();
		for (int i = 0; i < 3; i++) {
			GameRun.Tap<eBet>();
			// Each entry joins the bet amount, the factor and the currency icon, such as
			// "20x2goldbar_icon".
			shown.Add(GameRun.Label("lblBetAmount") + "x" + GameRun.Label("lblBetFactorCountMachine") + cSlot.slotRefs.betMode.spriteName);
		}
		for (int i = 0; i < 3; i++) {
			GameRun.Tap<eBetBucks>();
			shown.Add(GameRun.Label("lblBetAmount") + "x" + GameRun.Label("lblBetFactorCountMachine") + cSlot.slotRefs.betMode.spriteName);
		}
		// Gold bar bets go 20, 40 and back to 10 with factors 2, 4, 1. The first bucks tap
		// switches to 10 bucks at factor 2, then 20 at 4, then 5 at 1.
		Assert.Equal(new[] { "20x2goldbar_icon", "40x4goldbar_icon", "10x1goldbar_icon", "10x2buck_icon", "20x4buck_icon", "5x1buck_icon" }, shown);
	}

	[Fact]
	public void SpinTakesTheBetAndPaysTheLineWithTheWinAnimation()
	{
		Open(50);
		int coins = P.Coins;
		Spin("bell_1 cherry_1 lemon_1");
		// 50 gold bars less the 10 bet leaves 40, and the mixed line pays 15 coins.
		Assert.Equal(40, P.GoldBars);
		Assert.Equal(coins + 15, P.Coins);
		Assert.False(cSlot.isSpinning);
		Assert.Equal("15\nCoins", GameRun.Label("WinPrizeLabel"));
		// The win shows its title, the boxes and animation 2 but not animation 1, and the reward
		// icon is the coin.
		Assert.True(Shown(cSlot.slotRefs.winTitle) && Shown(cSlot.slotRefs.winningBoxes) && Shown(cSlot.slotRefs.winningSlotAnimation_2));
		Assert.False(Shown(cSlot.slotRefs.winningSlotAnimation_1));
		Assert.Equal("coin_top_bg", cSlot.slotRefs.starAnimator.rewardIcon.spriteName);
		Assert.Equal((coins + 15).ToString(), GameRun.Label("lblCoins"));
		Assert.True(cSlot.slotRefs.spinButton.isEnabled);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void PayTableGivesEachKindOfLine()
	{
		// reels -> change of coins, bucks, gold bars (bet 10), potions, spin tokens, diamonds
		string[][] table = {
			new[] { "777_1 777_1 777_1", "10000 0 -10 0 0 0" },
			new[] { "grapes_1 grapes_1 grapes_1", "2000 0 -10 0 0 0" },
			new[] { "bar_1 bar_1 bar_1", "0 500 -10 0 0 0" },
			new[] { "cherry_1 cherry_1 cherry_1", "0 50 -10 0 0 0" },
			new[] { "bell_1 bell_1 bell_1", "0 0 -10 5 0 0" },
			new[] { "water_melon_1 water_melon_1 water_melon_1", "0 0 -10 0 0 5" },
			new[] { "lemon_1 lemon_1 lemon_1", "0 0 -10 0 0 0" },
			new[] { "cherry_1 cherry_1 bell_1", "0 0 -10 0 0 1" },
			new[] { "cherry_1 lemon_1 cherry_1", "0 0 -10 0 0 1" },
			new[] { "bar_1 cherry_1 cherry_1", "0 0 -10 0 0 1" },
			new[] { "grapes_1 grapes_1 cherry_1", "0 0 -10 0 3 0" },
			new[] { "grapes_1 bell_1 grapes_1", "0 0 -10 0 3 0" },
			new[] { "cherry_1 grapes_1 grapes_1", "0 0 -10 0 3 0" },
			new[] { "grapes_1 lemon_1 cherry_1", "25 0 -10 0 0 0" },
			new[] { "lemon_1 bell_1 cherry_1", "15 0 -10 0 0 0" },
			new[] { "bell_1 grapes_1 777_1", "15 0 -10 0 0 0" },
			new[] { "bell_1 lemon_1 water_melon_1", "5 0 -10 0 0 0" },
		};
		// 200 gold bars cover the 17 rows at 10 each, 170 in all, since no row wins gold bars.
		Open(200);
		foreach (string[] row in table) {
			int[] before = Counters();
			Spin(row[0]);
			// Prefixing the reels on both sides makes a failing row name its line in the assert
			// message.
			Assert.Equal(row[0] + " " + row[1], row[0] + " " + Change(before));
		}
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void TheBetMultipliesTheWinAndIsTakenFromBucksWhenBetInBucks()
	{
		Open(40);
		// Two taps raise the bet to 40 gold bars at factor 4, so the two-cherry line pays 4
		// diamonds instead of 1.
		GameRun.Tap<eBet>();
		GameRun.Tap<eBet>();
		int[] before = Counters();
		Spin("cherry_1 cherry_1 bell_1");
		Assert.Equal("0 0 -40 0 0 4", Change(before));
		// Bucks are brought to 10. The first bucks tap then bets 10 at factor 2, so 777 pays 10000
		// × 2 = 20000 coins.
		cData.AddDollars(10 - P.Dollars);
		GameRun.Tap<eBetBucks>();
		before = Counters();
		Spin("777_1 777_1 777_1");
		Assert.Equal("20000 -10 0 0 0 0", Change(before));
		Assert.Equal("20000\nCoins", GameRun.Label("WinPrizeLabel"));
	}

	[Fact]
	public void WonDiamondsShowTheDiamondsDialogWhichCloses()
	{
		Open(10);
		Spin("water_melon_1 water_melon_1 water_melon_1");
		Assert.True(Shown(cSlot.slotRefs.diamondsDialog));
		Assert.Equal("5", GameRun.Label("dlgDiamondCountLabel"));
		GameRun.Tap<eCloseDiamondsDialogClick>();
		Assert.False(Shown(cSlot.slotRefs.diamondsDialog) || Shown(cSlot.slotRefs.touchBlocker));
	}

	[Fact]
	public void TooFewGoldBarsAsksForMoreAndTheDialogClosesOrGoesToTheShopAndBack()
	{
		Open(9);
		// 9 gold bars is below the 10 bet. The spin takes nothing and shows the more-gold-bars
		// dialog with the touch blocker.
		Spin("777_1 777_1 777_1");
		Assert.Equal(9, P.GoldBars);
		Assert.True(Shown(cSlot.slotRefs.moreGoldBarDlg) && Shown(cSlot.slotRefs.touchBlocker));
		GameRun.Tap<eMoreGoldBarsDialogClose>();
		Assert.False(Shown(cSlot.slotRefs.moreGoldBarDlg) || Shown(cSlot.slotRefs.touchBlocker));
		Spin("777_1 777_1 777_1");
		// The second spin brings the dialog back. Its OK opens the shop and hides the dialog, and
		// closing the shop returns to the slot with 9 bars still.
		GameRun.Tap<eMoreGoldBarDialogOKClick>();
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.False(Shown(cSlot.slotRefs.moreGoldBarDlg));
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		Assert.Equal("9", GameRun.Label("lblGoldBars"));
	}

	[Fact]
	public void TooFewBucksAsksForMoreButTheLastBarsAndBucksMayBeBet()
	{
		Open(10);
		Spin("lemon_1 lemon_1 lemon_1");
		// The lemon line pays nothing, so the whole 10 bars bet leaves 0.
		Assert.Equal(0, P.GoldBars);
		cData.AddDollars(10 - P.Dollars);
		// With 10 bucks held, two taps select 20 bucks at factor 4, so the spin is refused and the
		// more-bucks dialog shows.
		GameRun.Tap<eBetBucks>();
		GameRun.Tap<eBetBucks>();
		Spin("777_1 777_1 777_1");
		Assert.Equal(10, P.Dollars);
		Assert.True(Shown(cSlot.slotRefs.moreBuckBarDlg));
		GameRun.Tap<eMoreBucksDialogClose>();
		Assert.False(Shown(cSlot.slotRefs.moreBuckBarDlg) || Shown(cSlot.slotRefs.touchBlocker));
		// Two more taps go round to 5 at factor 1 and then 10 at factor 2. That is all 10 bucks
		// held, which is accepted and lost on the lemon line.
		GameRun.Tap<eBetBucks>();
		GameRun.Tap<eBetBucks>();
		Spin("lemon_1 lemon_1 lemon_1");
		Assert.Equal(0, P.Dollars);
	}

	[Fact]
	public void ShopButtonsOfTheSlotGoToTheShopAndBack()
	{
		Open(0);
		GameRun.Tap<eMoreSlot>(h => h.snapPoint = ShopCameraSnapTabs.snapBucks);
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		// The shop's spring target ends 0.6 below the bucks tab title's y, compared to 3 decimal
		// places.
		Assert.Equal(cShop.refs.tabTitles[(int)ShopCameraSnapTabs.snapBucks].transform.position.y - 0.6f, cShop.refs.dragComp.GetComponent<SpringPosition>().target.y, 3);
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		GameRun.Tap<eMoreGoldBarsOk>();
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		// Two bucks taps select 20 at factor 4, and the spin shows the more-bucks dialog, whose OK
		// opens the shop.
		GameRun.Tap<eBetBucks>();
		GameRun.Tap<eBetBucks>();
		Spin("777_1 777_1 777_1");
		GameRun.Tap<eMorePartyBucksDialogOKClick>();
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.False(Shown(cSlot.slotRefs.moreBuckBarDlg));
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void PayTableOpensAndClosesButNotDuringASpin()
	{
		Open(10);
		GameRun.Tap<ePayTable>();
		ePayTableDlg dlg = cSlot.slotRefs.payTableDlgController;
		Assert.True(Shown(dlg.payTableDlg) && Shown(dlg.touchBlocker));
		GameRun.Tap<ePayTableDlgOk>();
		Assert.False(Shown(dlg.payTableDlg) || Shown(dlg.touchBlocker));
		// The reels are set by hand and spin is tapped without waiting, so the pay table tap lands
		// mid-spin and does not open the dialog.
		cSlot.reelsList = new List<string[]> { new[] { "lemon_1" }, new[] { "lemon_1" }, new[] { "lemon_1" } };
		GameRun.Tap<eSlotSpinClick>();
		GameRun.Tap<ePayTable>();
		Assert.False(Shown(dlg.payTableDlg));
	}
}
