/*
 * Plays the karma bar and its powers: coins collected or karma added fill the current table's bar,
 * the karma button fires the power whose type the table holds, and instant karma potions fill the
 * bar outright. Helpers reveal quest cards, move to the jungle table, fill the bar under a chosen
 * type and count spawned clones by name. Each test restarts through GameRun.Start, waits with
 * Engine.Run, and plays types above 5 on the jungle table. The restart check pauses the app first
 * so the bar is saved before the game reloads from the same prefs folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class KarmaTests
{
	/// <summary>
	/// All 12 cells of a tier unlocked reveal that quest card.
	/// </summary>
	static void RevealCards(params int[] tiers)
	{
		foreach (int tier in tiers)
			for (int cell = 0; cell < 12; cell++)
				cQuestData.UnlockCell(tier, cell);
	}

	// the quest map's jungle castle island (open once the first two cards are revealed): the jungle table's scene loads
	static void GoToJungle()
	{
		// With both cards revealed, clicking a collidered object named as the island moves tables,
		// and a second of frames lets the scene load.
		RevealCards(1, 2);
		cUI.SetUI(cUI.UI.quest);
		GameObject island = new GameObject("island_jungle_castle");
		island.AddComponent<BoxCollider>();
		island.AddComponent<eQuestIslandClick>().SendMessage("OnClick");
		Engine.Run(1f);
		Assert.Equal("SceneJungle", Application.loadedLevelName);
	}

	/// <summary>
	/// The type is chosen through the tap a player makes; the karma then goes straight into the
	/// data and the HUD is asked to redraw its fill.
	/// </summary>
	static void FillBar(int karmaType, float karma)
	{
		GameRun.Tap<eSetKarma>(h => h.karmaType = karmaType);
		cData.AddKarma(karma);
		cHud.UpdateKarmaFill();
	}

	// the karma button's press, before any frame runs
	static void PressKarmaButton()
	{
		// Clicking a fresh object skips Tap's frames, so the asserts see the state right after the
		// press.
		new GameObject("karmaBtn").AddComponent<eKarmaClick>().SendMessage("OnClick");
	}

	/// <summary>
	/// In the same units as minKarma and maxKarma.
	/// </summary>
	static float Fill()
	{
		return cTableCurrentKarmas.GetKarmaFillForCurrentTable();
	}

	/// <summary>
	/// Counts live transforms named as instantiated copies, such as cannonMissile(Clone).
	/// </summary>
	static int Count(string cloneOf)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == cloneOf + "(Clone)");
	}

	[Fact]
	public void TheKarmaBarFillsAsCoinsAreCollectedUnderTheChosenType()
	{
		GameRun.Start();
		GameRun.Tap<eSetKarma>(h => h.karmaType = 2);
		Assert.Equal("COIN QUAKE", GameRun.Label("typeName"));
		// Each coin entering the collect zone's trigger adds one point, so minKarma coins reach
		// the first step exactly.
		for (int i = 0; i < gEconomy.generalSettings.minKarma; i++) {
			GameObject coin = new GameObject("Coin(Clone)");
			coin.AddComponent<BoxCollider>();
			cTable.refs.collectZone.SendMessage("OnTriggerEnter", coin.collider);
			// At i = minKarma - 2, minKarma - 1 coins have entered.
			if (i == gEconomy.generalSettings.minKarma - 2) {
				// one point short of the first step: the button stays off and pressing it does nothing
				Assert.False(cHud.refs.karmaBtn.activeSelf);
				Assert.Equal("quake_deactive", cHud.refs.type_img.spriteName);
				PressKarmaButton();
				Assert.False(cHud.isPowerUpActive());
			}
		}
		Assert.Equal(gEconomy.generalSettings.minKarma, Fill());
		// The first fill sprite takes 90% of the fill over 100, checked to three decimals.
		Assert.Equal(Fill() / 100f * 0.9f, cHud.karmaFill1.fillAmount, 3);
		Assert.True(cHud.refs.karmaBtn.activeSelf);
		Assert.Equal("quake", cHud.refs.type_img.spriteName);
		// the ocean table has no jungle power
		GameRun.Tap<eSetKarma>(h => h.karmaType = 7);
		// Type 7 is not taken here; the table's type becomes 4, the coin cannon.
		Assert.Equal(4, cTableCurrentKarmas.GetKarmaTypeForCurrentTable());
		Assert.Equal("COIN CANNON", GameRun.Label("typeName"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());

		// the bar and its type are kept through a restart
		Engine.Broadcast("OnApplicationPause", true);
		// Restarting on the same prefs folder brings back the fill, the type and the lit button.
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(gEconomy.generalSettings.minKarma, Fill());
		Assert.Equal("COIN CANNON", GameRun.Label("typeName"));
		Assert.True(cHud.refs.karmaBtn.activeSelf);
	}

	// how long each timed power plays (the fence sinks for 5 s after its time); the others end when their work is done
	static float Duration(int karmaType)
	{
		switch (karmaType) {
		// Type 1 reads value3 of its karma upgrade entry, keyed "1_" plus the current level; types
		// without a case return 0 and skip the timing check.
		case 1: return gEconomy.upgradesKarma["1_" + cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 1)].value3;
		case 2: return cData.GetQuakeDuration();
		case 5: return cData.GetTornadoInfo().duration;
		case 6: return cData.GetTimeForFence() + 5f;
		case 7: return cData.GetMonkeyDrumDuration();
		case 10: return cData.GetSpirtInfo().duration;
		}
		return 0f;
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(9)]
	[InlineData(10)]
	public void AFullBarFiresTheTablesPowerWhichEndsAfterItsTimeAndLetsTheQueuedDialogOpen(int karmaType)
	{
		GameRun.Start();
		cData.LoginDialogShown();	// the power's achievement does not ask to sign in again
		// Types 6 to 10 belong to the jungle table, so they play there.
		if (karmaType > 5)
			GoToJungle();
		// A full bar fires at once on the press: the bar empties and the button hides.
		FillBar(karmaType, gEconomy.generalSettings.maxKarma);
		PressKarmaButton();
		Assert.True(cInstantKarma.isPowerUpActive(karmaType));
		Assert.Equal(0f, Fill());
		Assert.False(cHud.refs.karmaBtn.activeSelf);

		// A level-up dialog asked for while the power plays stays hidden until the power ends.
		cHudDialogs.ShowLevelUpDialog(2);
		Assert.False(cHudDialogs.refs.levelUpDialog.activeSelf);
		float seconds = 0f;
		// Steps of 0.1 s up to 60 s; the counted time must match the power's duration within 0.2
		// s, about two steps.
		while (cHud.isPowerUpActive() && seconds < 60f) {
			Engine.Run(0.1f);
			seconds += 0.1f;
		}
		Assert.False(cInstantKarma.isPowerUpActive(karmaType));
		if (Duration(karmaType) > 0f)
			Assert.InRange(seconds, Duration(karmaType) - 0.2f, Duration(karmaType) + 0.2f);
		Assert.True(cHudDialogs.refs.levelUpDialog.activeSelf);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void TheMegaDozerReachesFartherOnAFullerBarAndOpensThePortalOnlyWithItsCard()
	{
		GameRun.Start();
		float[] reach = new float[2];
		for (int i = 0; i < 2; i++) {
			if (i == 1)
				RevealCards(1, 2, 3);
			// Round 0 fires at minKarma without card 3; round 1 has cards 1 to 3 and a full bar.
			FillBar(3, i == 0 ? gEconomy.generalSettings.minKarma : gEconomy.generalSettings.maxKarma);
			PressKarmaButton();
			// Only with card 3 does the portal open, and then the collect zone takes the dead
			// zone's width.
			Assert.Equal(i == 1, cTable.isPortalActive());
			Assert.Equal(i == 1 ? cTable.refs.deadZone.transform.localScale.x : cTable.refs.collectZone.transform.localScale.x,
				cTable.refs.collectZone.transform.localScale.x);
			// Tracks the dozer's furthest z while the power runs, then 5 s more let it settle
			// before the next round.
			while (cTable.isMegaDozerActive()) {
				reach[i] = Math.Max(reach[i], cTable.dozer.transform.position.z);
				Engine.Run(0.1f);
			}
			Engine.Run(5f);
			Assert.False(cHud.isPowerUpActive());
		}
		// The minimum bar reaches one level unit past the dozer's usual limit, with 1.5 of slack;
		// the full bar reaches two units further, to one decimal.
		Assert.InRange(reach[0], gSimulation.dozerMaxPos + gSimulation.megaKarmaLevelUnit, gSimulation.dozerMaxPos + gSimulation.megaKarmaLevelUnit + 1.5f);
		Assert.Equal(2 * gSimulation.megaKarmaLevelUnit, reach[1] - reach[0], 1);
	}

	[Fact]
	public void TheCoinCannonShootsItsBallsAndAlsoCoinsOnlyWithItsCard()
	{
		GameRun.Start();
		int balls = cData.GetBallsForCoinCannon();
		FillBar(4, gEconomy.generalSettings.maxKarma);
		PressKarmaButton();
		// Half a second per ball is enough; without card 1 only balls are shot.
		Engine.Run(balls * 0.5f);
		Assert.Equal(balls, Count("cannonMissile"));
		Assert.Equal(0, Count("coinSmall"));

		RevealCards(1);
		FillBar(4, gEconomy.generalSettings.maxKarma);
		PressKarmaButton();
		// With card 1 a second firing adds as many balls again plus one coin per ball, while the
		// first round's clones still count.
		Engine.Run(balls * 1f);
		Assert.Equal(2 * balls, Count("cannonMissile"));
		Assert.Equal(balls, Count("coinSmall"));
		Assert.False(cTable.isCannonActive());
	}

	[Fact]
	public void TheNextKarmaTypeIsAnotherOneTheQuestCardsHaveUnlocked()
	{
		GameRun.Start();
		// Twelve resets in a row never repeat the type just fired and never pick 5.
		for (int i = 0; i < 12; i++) {
			int fired = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();
			cHud.ResetKarma();
			int next = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();
			Assert.NotEqual(fired, next);
			Assert.NotEqual(5, next); // the tornado needs its card
		}
		// each table keeps its own bar
		cData.AddKarma(40);
		GoToJungle();
		Assert.Equal(0f, Fill());
		Assert.Equal(40f, cTableCurrentKarmas.GetKarmaFillForTable(0));
		// only the monkey drums are unlocked on the jungle table until its cards are revealed
		for (int i = 0; i < 3; i++) {
			cHud.ResetKarma();
			Assert.Equal(7, cTableCurrentKarmas.GetKarmaTypeForCurrentTable());
		}
	}

	static void OpenInstantKarma()
	{
		// The dialog must be open before the caller goes on.
		GameRun.Tap<eKarmaPotionClick>();
		Assert.True(cHudDialogs.refs.instantKarmaDialog.activeSelf);
	}

	[Fact]
	public void AStoredInstantKarmaFillsTheBarWithTheChosenPower()
	{
		GameRun.Start();
		cData.AddPotions(2);
		OpenInstantKarma();
		Assert.Equal("2", cHudDialogs.refs.instantKarmaCountLbl.text);
		// Choosing type 3 uses one of two potions, closes the dialog and fills the bar to maxKarma
		// under the mega dozer.
		GameRun.Tap<eInstantKarmaSelect>(h => h.karmaType = 3);
		Assert.Equal(1, cMasterPrefs.Instance.InstantKarmaCount);
		Assert.False(cHudDialogs.refs.instantKarmaDialog.activeSelf);
		Assert.Equal(gEconomy.generalSettings.maxKarma, Fill());
		Assert.Equal("MEGA DOZER", GameRun.Label("typeName"));
		Assert.Equal("1", GameRun.Label("karmaPotionCount"));
		Assert.True(cHud.refs.karmaBtn.activeSelf);
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void InstantKarmaIsRefusedForALockedPowerOrOneStillPlayingAndNeedsAPotion()
	{
		GameRun.Start();
		cData.AddPotions(1);
		OpenInstantKarma();
		// the tornado waits for its quest card: the locked notice comes up over the dialog, the potion is kept
		GameRun.Tap<eInstantKarmaSelect>(h => h.karmaType = 5);
		Assert.True(cHudDialogs.refs.karmaPowerLockedDialog.activeSelf);
		Assert.True(cHudDialogs.refs.instantKarmaDialog.activeSelf);
		Assert.Equal(1, cMasterPrefs.Instance.InstantKarmaCount);
		cHudDialogs.CloseDialog();

		// a quake still shaking the table takes no potion
		cTable.DoCoinQuake();
		GameRun.Tap<eInstantKarmaSelect>(h => h.karmaType = 2);
		Assert.Equal(1, cMasterPrefs.Instance.InstantKarmaCount);
		// The bar stays empty too.
		Assert.Equal(0f, Fill());

		// After the quake's full duration the same choice takes the last potion and fills the bar;
		// ResetKarma empties it again.
		Engine.Run(cData.GetQuakeDuration());
		GameRun.Tap<eInstantKarmaSelect>(h => h.karmaType = 2);
		Assert.Equal(0, cMasterPrefs.Instance.InstantKarmaCount);
		Assert.Equal(gEconomy.generalSettings.maxKarma, Fill());
		cHud.ResetKarma();

		// none left: the dialog shows its buy button and a choice does nothing
		OpenInstantKarma();
		Assert.True(cHudDialogs.refs.instantKarmaBuyBtn.activeSelf);
		GameRun.Tap<eInstantKarmaSelect>(h => h.karmaType = 1);
		Assert.Equal(0f, Fill());
	}

	[Fact]
	public void TheDialogsPotionVideoWaitsOutItsFortyEightHours()
	{
		GameRun.Start();
		OpenInstantKarma();
		AdsOnInstantKarmaDlg offer = cHudDialogs.refs.instantKarmaDialog.GetComponent<AdsOnInstantKarmaDlg>();
		// With no recent video the ad button shows and the background has its full height.
		Assert.True(offer.ad_Btn.activeSelf);
		float fullHeight = offer.background.transform.localScale.y;
		cHudDialogs.CloseDialog();

		// TestPlayNextAdToEnd lets the next ad play through, so the video tap grants its potion.
		cAdsManager.Instance.TestPlayNextAdToEnd();
		GameRun.Tap<eWatchVideoClick>(h => { h.placement = AdPlacement.PlacementName1; h.rewardType = RewardType.Potions; });
		Assert.Equal(1, cMasterPrefs.Instance.InstantKarmaCount);
		OpenInstantKarma();
		Assert.False(offer.ad_Btn.activeSelf);
		// Without the ad button the background shrinks to a height of 530.
		Assert.Equal(530f, offer.background.transform.localScale.y);
		cHudDialogs.CloseDialog();

		// a second video within the 48 hours: no ad, no potion
		cAdsManager.Instance.TestPlayNextAdToEnd();
		GameRun.Tap<eWatchVideoClick>(h => { h.placement = AdPlacement.PlacementName1; h.rewardType = RewardType.Potions; });
		Assert.Equal(1, cMasterPrefs.Instance.InstantKarmaCount);
		Assert.True(cHudDialogs.refs.videoNotAvailableDialog.activeSelf);

		// once the 48 hours are over, the dialog offers the video again
		cHudDialogs.CloseDialog();
		// 172800 s is 48 hours, so moving the stamp back that far ends the wait.
		cMasterPrefs.Instance.VideoForPotionTimeStamp -= 172800;
		OpenInstantKarma();
		Assert.True(offer.ad_Btn.activeSelf);
		Assert.Equal(fullHeight, offer.background.transform.localScale.y);
	}
}
