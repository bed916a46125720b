/*
 * Reads and changes the player's saved values through cMasterPrefs.Instance, and turns upgrade
 * levels into numbers taken from gEconomy. The currency methods add the amount as given, so a
 * negative amount takes some away, and the checks compare against the saved totals. Power and
 * special values are looked up by a key made of the upgrade id and its current level from
 * cUpgradesData, so the same upgrade gives bigger numbers as it levels. Recipes and dozer pushes
 * are built from base economy data scaled by the upgrade level and, for the dozer, by how full the
 * table's karma is.
 */
using System;

// The player's currencies and progress (kept by cMasterPrefs), and what the player's upgrades are worth (gEconomy).
public static class cData
{
	/// <summary>
	/// Research cost stops growing at this level: GetRecipeForUpgrade caps its multiplier at ten.
	/// </summary>
	const int MAX_UPGRADE_LEVEL = 10;

	// karma ids of the powers
	const int KARMA_QUAKE = 2;
	const int KARMA_MEGA_DOZER = 3;
	const int KARMA_CANNON = 4;
	const int KARMA_TORNADO = 5;
	const int KARMA_FENCE = 6;
	const int KARMA_MONKEY_DRUM = 7;
	const int KARMA_JUNGLE_DOZER = 8;
	const int KARMA_SPIRIT_CALL = 10;

	// special ids
	const int SPECIAL_COIN_REGEN = 1;
	const int SPECIAL_REGEN_MAX = 2;

	#region Currencies
	/// <summary>
	/// Returns the new total so a caller can show it without reading the prefs again.
	/// </summary>
	public static int AddCoins(int amount)
	{
		cMasterPrefs.Instance.Coins += amount;
		return cMasterPrefs.Instance.Coins;
	}

	public static void AddDollars(int amount)
	{
		cMasterPrefs.Instance.Dollars += amount;
	}

	public static void AddGoldbars(int amount)
	{
		cMasterPrefs.Instance.GoldBars += amount;
	}

	public static void AddDiamond(int amount)
	{
		cMasterPrefs.Instance.Diamonds += amount;
	}

	public static void AddPotions(int amount)
	{
		cMasterPrefs.Instance.InstantKarmaCount += amount;
	}

	public static void AddSpinTokens(int amount)
	{
		cMasterPrefs.Instance.SpinTokens += amount;
	}

	public static void AddKarma(float amount)
	{
		cTableCurrentKarmas.UpdateKarmaFillForCurrentTable(amount);
	}

	public static void AddPrizeDropperCoins()
	{
		cMasterPrefs.Instance.PrizeDropperCoins++;
	}

	public static void ResetPrizeDroperCoins()
	{
		cMasterPrefs.Instance.PrizeDropperCoins = 0;
	}

	// bonus coins are the gold bars
	public static bool HasEnoughBonusCoins(int amount)
	{
		return cMasterPrefs.Instance.GoldBars >= amount;
	}

	public static bool HasEnoughPartyBucks(int amount)
	{
		return cMasterPrefs.Instance.Dollars >= amount;
	}
	#endregion

	#region Progress
	// 0 to 1: how far the player's xp is from this level's start to the next level's
	public static float GetXPProgress()
	{
		int level = cMasterPrefs.Instance.Level;
		mLevel nextLevel;
		// At the top level there is no next level to reach, so the progress reads full.
		if (!gEconomy.levels.TryGetValue(level + 1, out nextLevel))
			return 1f;

		float levelStart = gEconomy.levels[level].exp;
		// For example, a level starting at 100 xp with the next at 300 and 200 xp held gives 0.5;
		// xp outside that span is clamped to 0 or 1.
		float progress = (cMasterPrefs.Instance.XP - levelStart) / (nextLevel.exp - levelStart);
		if (progress < 0f)
			return 0f;
		if (progress > 1f)
			return 1f;
		return progress;
	}

	// seconds to regenerate one coin while away
	public static int GetOfflineRegenRate()
	{
		return (int)SpecialValues(SPECIAL_COIN_REGEN).value3;
	}

	// most coins regenerated while away
	public static int GetRegenMax()
	{
		return (int)SpecialValues(SPECIAL_REGEN_MAX).value3;
	}

	public static string GetNameStringForId(int index, UpgradeType type)
	{
		string[] names = cLabNotification.specialNames;
		if (type == UpgradeType.Chip)
			names = cLabNotification.coinNames;
		else if (type == UpgradeType.Karma)
			names = cLabNotification.karmaNames;

		// An index outside the chosen list gives an empty name rather than throwing.
		if (index < 0 || index >= names.Length)
			return string.Empty;
		// Line breaks in the stored names become spaces so the name reads on one line.
		return names[index].Replace("\n", " ");
	}

	// research to the next level takes the upgrade's recipe once per level
	public static mRecipe GetRecipeForUpgrade(UpgradeType type, int upgradeId, int upgradeLevel)
	{
		mRecipe baseRecipe = gEconomy.recipes[type][upgradeId];
		// Level 0 takes the recipe once and level 3 four times; from level 9 upward it stays at
		// ten times.
		int times = Math.Min(upgradeLevel, MAX_UPGRADE_LEVEL - 1) + 1;

		mRecipe recipe = new mRecipe();
		recipe.prize1 = baseRecipe.prize1;
		recipe.prize2 = baseRecipe.prize2;
		recipe.prize3 = baseRecipe.prize3;
		recipe.prize1Count = baseRecipe.prize1Count * times;
		recipe.prize2Count = baseRecipe.prize2Count * times;
		recipe.prize3Count = baseRecipe.prize3Count * times;
		return recipe;
	}
	#endregion

	#region Login dialog
	public static bool IsLoginDialogCanceled()
	{
		return cMasterPrefs.Instance.LoginDailogCanceled > 0;
	}

	public static void LoginDialogShown()
	{
		cMasterPrefs.Instance.LoginDailogShownTime = (float)cNotifications.ConvertToUnixTimestamp(DateTime.UtcNow);
	}

	// seconds since the login dialog was last shown
	public static float SecondsSinceLoginDialogShown()
	{
		return (float)(cNotifications.ConvertToUnixTimestamp(DateTime.UtcNow) - cMasterPrefs.Instance.LoginDailogShownTime);
	}
	#endregion

	#region Powers
	public static float GetQuakeDuration()
	{
		return KarmaValues(KARMA_QUAKE).value3;
	}

	public static float GetMonkeyDrumDuration()
	{
		return KarmaValues(KARMA_MONKEY_DRUM).value3;
	}

	public static int GetBallsForCoinCannon()
	{
		return (int)KarmaValues(KARMA_CANNON).value3;
	}

	public static float GetTimeForFence()
	{
		return KarmaValues(KARMA_FENCE).value3;
	}

	public static float GetPushForMegaDozer()
	{
		return MegaDozerPush(KARMA_MEGA_DOZER, cTableCurrentKarmas.GetKarmaFillForCurrentTable());
	}

	public static float GetPushForAngryMonkeyMegaDozer(float karmaFill)
	{
		return MegaDozerPush(KARMA_JUNGLE_DOZER, karmaFill);
	}

	public static mTornado GetTornadoInfo()
	{
		// The tornado list is indexed by upgrade level, so level 0 picks its first entry.
		return gTornadoSettings.tornadoList[cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, KARMA_TORNADO)];
	}

	public static mTornado GetSpirtInfo()
	{
		return gTornadoSettings.tornadoList[cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, KARMA_SPIRIT_CALL)];
	}

	// how far the dozer reaches: one unit for each karma step reached and one for each upgrade level
	static float MegaDozerPush(int karmaId, float karmaFill)
	{
		// For example, a full karma fill (step 3) at upgrade level 2 reaches dozerMaxPos plus
		// three karma units and two upgrade units.
		return gSimulation.dozerMaxPos + KarmaStep(karmaFill) * gSimulation.megaKarmaLevelUnit
			+ cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, karmaId) * gSimulation.megaUpgradeUnit;
	}

	static int KarmaStep(float karmaFill)
	{
		// Even an empty fill counts as step 1, so the dozer always gets at least one karma unit.
		if (karmaFill >= gEconomy.generalSettings.maxKarma)
			return 3;
		if (karmaFill >= gEconomy.generalSettings.midKarma)
			return 2;
		return 1;
	}
	#endregion

	static mUpgradeValues KarmaValues(int karmaId)
	{
		// The key is the id and the level joined by an underscore: the cannon at level 2 looks up
		// "4_2".
		return gEconomy.upgradesKarma[karmaId + "_" + cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, karmaId)];
	}

	static mUpgradeValues SpecialValues(int specialId)
	{
		return gEconomy.upgradesSpecial[specialId + "_" + cUpgradesData.GetUpgradeLevel(UpgradeType.Special, specialId)];
	}
}
