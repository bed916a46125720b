/*
 * Exercises the grand wheel: opening it from the main menu, spending a token per spin, and the
 * slot chosen by the economy's probabilities. It also checks that the stop angle lies inside that
 * slot, that each kind of reward comes with its star trail, and the dialog offered when tokens run
 * out. OnlySlot rewrites gEconomy.standardWheelSlots so the outcome is fixed, and Spin taps spin
 * and runs long enough for the wheel to stop and pay out. Tests that check only the choice, not
 * the animation, call cWheel.DoSpin directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WheelTests
{
	static cMasterPrefs P { get { return cMasterPrefs.Instance; } }

	// A new game with the grand wheel opened from the main menu.
	static void Open()
	{
		GameRun.Start();
		GameRun.Tap<eWheelOpenClick>();
	}

	// Only the wheel's slot n can be won.
	static void OnlySlot(int n)
	{
		foreach (KeyValuePair<int, mWheelSlot> slot in gEconomy.standardWheelSlots)
			slot.Value.probability = slot.Key == n ? 100f : 0f;
	}

	// A tap on spin, then the wheel's coasting and the star trail.
	static void Spin()
	{
		GameRun.Tap<eWheelSpinClick>();
		Engine.Run(5.5f);
	}

	[Fact]
	public void OpensWithItsCounters()
	{
		Open();
		Assert.Equal(cUI.UI.grandWheel, cUI.activeId);
		Assert.Equal(P.SpinTokens.ToString(), GameRun.Label("lblSpinTokens"));
		Assert.Equal(P.Coins.ToString(), GameRun.Label("lblCoins"));
		Assert.Equal(P.Dollars.ToString(), GameRun.Label("lblBucks"));
		Assert.Equal(P.GoldBars.ToString(), GameRun.Label("lblGoldBar"));
		Assert.Equal(P.Diamonds.ToString(), GameRun.Label("lblDiamond"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void SpinTakesATokenCoastsToTheChosenSlotAndAwardsIt()
	{
		Open();
		int tokens = P.SpinTokens, coins = P.Coins;
		OnlySlot(3);
		GameRun.Tap<eWheelSpinClick>();
		// One token is taken at the tap, before the wheel stops.
		Assert.Equal((tokens - 1).ToString(), GameRun.Label("lblSpinTokens"));
		Assert.True(cWheel.spinOn);
		float before = cWheel.spinDistance;
		Engine.Run(1f);
		Assert.True(cWheel.spinDistance < before - 200f);	// turning backwards, fast
		Engine.Run(4.5f);
		Assert.False(cWheel.spinOn);
		// Slot 3 pays 50 coins, shown in the reward and coin labels.
		Assert.Equal(coins + 50, P.Coins);
		Assert.Equal("50", GameRun.Label("rewardLabel"));
		Assert.Equal((coins + 50).ToString(), GameRun.Label("lblCoins"));
		// comes to rest at the chosen angle, less what the 30 frames a second leave of the slowing down: in the slot
		float angle = cWheel.standardWheelTransform.rotation.eulerAngles.z;
		// Slot 3 spans 90 to 135 degrees. The stop angle keeps 7 degrees from each edge, so it
		// lies between 97 and 128, and the rest angle is 0 to 7 degrees past it.
		Assert.InRange(cWheel.spinStopAngle, 90f + 7f, 135f - 7f);
		Assert.InRange(angle - cWheel.spinStopAngle, 0f, 7f);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void SlotsAreChosenByTheirProbabilitiesAndStopInsideTheirAngles()
	{
		Open();
		Dictionary<int, int> won = new Dictionary<int, int>();
		// 2000 spins, each with a token added first, and every stop angle must lie 7 degrees
		// inside its slot's edges.
		for (int i = 0; i < 2000; i++) {
			cData.AddSpinTokens(1);
			cWheel.DoSpin();
			mWheelSlot slot = cWheel.winningSlot;
			Assert.InRange(cWheel.spinStopAngle, slot.startAngle + 7f, slot.endAngle - 7f);
			int n = gEconomy.standardWheelSlots.First(s => s.Value == slot).Key;
			won[n] = (won.ContainsKey(n) ? won[n] : 0) + 1;
		}
		foreach (KeyValuePair<int, mWheelSlot> slot in gEconomy.standardWheelSlots)
			Assert.InRange((won.ContainsKey(slot.Key) ? won[slot.Key] : 0) / 20f, slot.Value.probability - 4f, slot.Value.probability + 4f);
	}

	[Fact]
	public void WhenNoSlotIsChosenTheFirstIsWon()
	{
		Open();
		// With every probability set to 0, nothing is drawn and the spin falls back to the slot
		// under key 1.
		OnlySlot(0);
		cWheel.DoSpin();
		Assert.Same(gEconomy.standardWheelSlots[1], cWheel.winningSlot);
	}

	[Fact]
	public void EachRewardKindIsAwardedWithItsStarTrail()
	{
		Open();
		cData.AddSpinTokens(10);
		pUIGrandWheelReferences refs = (pUIGrandWheelReferences)Object.FindObjectOfType(typeof(pUIGrandWheelReferences));
		eStarsTrailWheel stars = refs.starAnimator;
		// slot: 2 bucks, 4 gold bars, 8 diamonds, 5 a prize
		OnlySlot(2);
		Spin();
		// The asserted totals add each slot's pay to what the game already holds, for example 10 +
		// 2 bucks.
		Assert.Equal(10 + 2, P.Dollars);
		Assert.Equal("bucks_top_bg", stars.rewardIcon.spriteName);
		OnlySlot(4);
		Spin();
		Assert.Equal(10, P.GoldBars);
		Assert.Equal("goldBar_icon", stars.rewardIcon.spriteName);
		Assert.Equal("10", GameRun.Label("lblGoldBar"));
		int prizes = cPrizeData.GetAllPrizesCount(P.TableId);
		OnlySlot(5);
		Spin();
		Assert.Equal(prizes + 1, cPrizeData.GetAllPrizesCount(P.TableId));
		Assert.StartsWith("prize_", stars.rewardIcon.spriteName);
		Assert.NotEmpty(GameRun.Label("rewardLabel"));
		OnlySlot(8);
		Spin();
		Assert.Equal(1, P.Diamonds);
		Assert.Equal("1", GameRun.Label("dlgDiamondCountLabel"));
		Assert.True(refs.dimondDialog.activeSelf && refs.dlg_shade.activeSelf);
		GameRun.Tap<eWheelDiamondDialogClose>();
		Assert.False(refs.dimondDialog.activeSelf || refs.dlg_shade.activeSelf);
		// Read as 10 tokens added plus 3 held at the start, less one for each of the four spins.
		Assert.Equal(10 + 3 - 4, P.SpinTokens);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void WithoutTokensGetMoreOffersTheShopOrCloses()
	{
		Open();
		cData.AddSpinTokens(-P.SpinTokens);
		GameRun.Tap<eWheelSpinClick>();
		// With no tokens, the spin tap takes nothing and opens the get-more dialog instead.
		Assert.Equal(0, P.SpinTokens);
		Assert.True(cWheel.dialogOn);
		GameRun.Tap<eWheelMoreTokensClose>();
		Assert.False(cWheel.dialogOn || cWheel.spinOn);
		GameRun.Tap<eWheelSpinClick>();
		GameRun.Tap<eWheelMoreTokensOk>();
		// The dialog's OK goes to the shop, and closing the shop returns to the wheel.
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.grandWheel, cUI.activeId);
		cData.AddSpinTokens(1);
		Spin();
		// The one added token is spent and the wheel comes to a stop.
		Assert.Equal(0, P.SpinTokens);
		Assert.False(cWheel.spinOn);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}
}
