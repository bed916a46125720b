using System;

/// <summary>
/// The upgrades of the coin lab (chips, karma power ups, specials): their levels and researches, kept by cMasterPrefs.
/// Upgrade ids start from 1. A research takes the player's prizes of the upgrade's recipe, runs for the
/// research time of the next level (gEconomy.researchSpeedups) and then raises the level, up to MaxLevel.
/// </summary>
public static class cUpgradesData
{
	private const int MaxLevel = 10;
	private const int ChipsCount = 10;
	private const int KarmasCount = 10;
	private const int SpecialsCount = 4;
	private const int SpecialNotInLab = 3; // the lab has no slot for the third special (prize luck)

	public static mUpgradeState GetUpgrade(UpgradeType upgradeType, int upgradeId)
	{
		return cMasterPrefs.Instance.GetUpgrade(upgradeType, upgradeId);
	}

	public static int GetUpgradeLevel(UpgradeType upgradeType, int upgradeId)
	{
		mUpgradeState upgrade = GetUpgrade(upgradeType, upgradeId);
		// An upgrade with no saved state counts as level 0.
		return upgrade == null ? 0 : upgrade.upgradelevel;
	}

	public static int GetUpgradeState(UpgradeType upgradeType, int upgradeId)
	{
		mUpgradeState upgrade = GetUpgrade(upgradeType, upgradeId);
		return upgrade == null ? (int)SlotState.none : upgrade.slotState;
	}

	/// <summary>
	/// Starts the research of the upgrade's next level, from now.
	/// </summary>
	public static void StartUpgradeResearch(UpgradeType upgradeType, int upgradeId)
	{
		mUpgradeState upgrade = GetUpgrade(upgradeType, upgradeId);
		if (upgrade == null)
			return;

		// The research time runs from now, and the state is saved at once.
		upgrade.slotState = (int)SlotState.inProgress;
		upgrade.SetResearchTime(DateTime.Now);
		cMasterPrefs.Instance.SaveUpgrades(upgradeType);
	}

	/// <summary>
	/// Raises the upgrade one level (its research done, sped up or bought instantly) and frees its slot.
	/// </summary>
	public static void IncrementUpgradeLevel(UpgradeType upgradeType, int upgradeId)
	{
		mUpgradeState upgrade = GetUpgrade(upgradeType, upgradeId);
		if (upgrade == null)
			return;

		// Capped at MaxLevel; the slot is freed even when the upgrade is already maxed.
		if (upgrade.upgradelevel < MaxLevel)
		{
			upgrade.upgradelevel++;
		}
		upgrade.slotState = (int)SlotState.none;
		cMasterPrefs.Instance.SaveUpgrades(upgradeType);
	}

	/// <summary>
	/// Whether the upgrade's next research can start: it is in the lab and unlocked, not maxed out, not researching,
	/// and the player has the prizes of its recipe.
	/// </summary>
	public static bool IsUpgradeReady(UpgradeType upgradeType, int upgradeId)
	{
		if (!IsInLabAndUnlocked(upgradeType, upgradeId))
			return false;

		mUpgradeState upgrade = GetUpgrade(upgradeType, upgradeId);
		if (upgrade == null || upgrade.upgradelevel >= MaxLevel || upgrade.slotState == (int)SlotState.inProgress)
			return false;

		mRecipe recipe = cData.GetRecipeForUpgrade(upgradeType, upgradeId, upgrade.upgradelevel);
		if (recipe == null)
			return false;

		// the jungle's karma power ups take the jungle table's prizes
		int tableId = (upgradeType == UpgradeType.Karma && upgradeId > 5) ? (int)TableType.TT_Jungle : (int)TableType.TT_First;
		// Recipe prizes 1, 2 and 3 are taken in colours 0, 1 and 2, and all three must be met.
		return cPrizeData.HasEnoughPrize(tableId, recipe.prize1, 0, recipe.prize1Count)
			&& cPrizeData.HasEnoughPrize(tableId, recipe.prize2, 1, recipe.prize2Count)
			&& cPrizeData.HasEnoughPrize(tableId, recipe.prize3, 2, recipe.prize3Count);
	}

	/// <summary>
	/// The first upgrade of the type whose research can start, -1 if none.
	/// </summary>
	public static int GetFirstUpgradeReadyId(UpgradeType upgradeType)
	{
		int count = GetUpgradesCount(upgradeType);
		// Lowest id first.
		for (int upgradeId = 1; upgradeId <= count; upgradeId++)
		{
			if (IsUpgradeReady(upgradeType, upgradeId))
				return upgradeId;
		}
		return -1;
	}

	/// <summary>
	/// How many upgrades of all types have their recipe ready.
	/// </summary>
	public static int GetRecepiesReadyCount()
	{
		// Counts every ready upgrade, whereas GetFirstUpgradeReadyId stops at the first.
		return GetReadyCount(UpgradeType.Chip) + GetReadyCount(UpgradeType.Karma) + GetReadyCount(UpgradeType.Special);
	}

	/// <summary>
	/// The progress of all the lab's upgrades, 0 to 1: their levels over their max levels.
	/// </summary>
	public static float GetAllUpgradesProgressPercentage()
	{
		int levels = 0;
		int maxLevels = 0;
		AddLevels(UpgradeType.Chip, ref levels, ref maxLevels);
		AddLevels(UpgradeType.Karma, ref levels, ref maxLevels);
		AddLevels(UpgradeType.Special, ref levels, ref maxLevels);
		// The special not in the lab adds nothing, so the maximum is 23 upgrades times 10, which
		// is 230; 46 levels in all give 0.2. With fixed counts, maxLevels is never 0.
		return (float)levels / (float)maxLevels;
	}

	private static int GetReadyCount(UpgradeType upgradeType)
	{
		int ready = 0;
		int count = GetUpgradesCount(upgradeType);
		for (int upgradeId = 1; upgradeId <= count; upgradeId++)
		{
			if (IsUpgradeReady(upgradeType, upgradeId))
				ready++;
		}
		return ready;
	}

	private static void AddLevels(UpgradeType upgradeType, ref int levels, ref int maxLevels)
	{
		int count = GetUpgradesCount(upgradeType);
		for (int upgradeId = 1; upgradeId <= count; upgradeId++)
		{
			if (upgradeType == UpgradeType.Special && upgradeId == SpecialNotInLab)
				continue;

			levels += GetUpgradeLevel(upgradeType, upgradeId);
			maxLevels += MaxLevel;
		}
	}

	private static int GetUpgradesCount(UpgradeType upgradeType)
	{
		if (upgradeType == UpgradeType.Chip)
			return ChipsCount;
		if (upgradeType == UpgradeType.Karma)
			return KarmasCount;
		return SpecialsCount;
	}

	/// <summary>
	/// The lab's slots: the specials have none for the third; the karma power ups after the fourth
	/// open with the quest card of their power (as cCoinLab shows them).
	/// </summary>
	private static bool IsInLabAndUnlocked(UpgradeType upgradeType, int upgradeId)
	{
		if (upgradeType == UpgradeType.Special)
			return upgradeId != SpecialNotInLab;

		if (upgradeType == UpgradeType.Karma)
		{
			switch (upgradeId)
			{
				case 5: return cQuestData.IsCardRevealed(cQuestData.cCard_Tornado);
				case 6: return cQuestData.IsCardRevealed(cQuestData.cCard_Fence);
				case 7: return cQuestData.IsCardRevealed(cQuestData.cCard_Shield);
				case 8: return cQuestData.IsCardRevealed(cQuestData.cCard_Monkey);
				case 9: return cQuestData.IsCardRevealed(cQuestData.cCard_Pigme);
				case 10: return cQuestData.IsCardRevealed(cQuestData.cCard_Spirt);
			}
		}
		// Chips and karma power ups 1 to 4 are always unlocked.
		return true;
	}
}
