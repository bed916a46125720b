/*
 * Holds the old per-player save with new-player defaults. cPlayerPrefs deserializes it from XML,
 * and when the save predates the jungle table it copies the per-colour prize arrays into the first
 * table's bins of mStoredPrizes. The constructor only initializes the three upgrade slot arrays.
 */
using System;
using System.Collections.Generic;

// The old (pre cMasterPrefs) player data: kept as XML in PlayerPrefs and sent to the server inside mPlayerJson.
// Its field values are those of a new player.
public class mPlayer
{
	/// <summary>
	/// These are the lengths of the three upgrade slot arrays and of each prize's colour array
	/// below.
	/// </summary>
	private const int CoinUpgradesCount = 10;
	private const int KarmaUpgradesCount = 4;
	private const int SpecialUpgradesCount = 4;
	private const int PrizeColorsCount = 3;

	public int level = 1;
	public int xp = 0;
	public int coins = 100;
	public int dollars = 10;
	public int spinTokens = 3;
	public float karma = 0f;
	public int karmaType = 4;
	public bool soundOn = true;
	public bool notificationsOn = true;

	public List<mTableItem> tableItems = new List<mTableItem>();

	/// <summary>
	/// Indexed by colour 0 to 2; CopyFirstTablePrizes reads exactly these three entries into table
	/// 0 of the stored bins.
	/// </summary>
	public mPrizeStored[] prize1 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize2 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize3 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize4 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize5 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize6 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize7 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize8 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize9 = new mPrizeStored[PrizeColorsCount];
	public mPrizeStored[] prize10 = new mPrizeStored[PrizeColorsCount];

	public mUpgradeSlot[] coinUpgrades = new mUpgradeSlot[CoinUpgradesCount];
	public mUpgradeSlot[] karmaUpgrades = new mUpgradeSlot[KarmaUpgradesCount];
	public mUpgradeSlot[] specialUpgrades = new mUpgradeSlot[SpecialUpgradesCount];

	// chips
	public int levelBonusCoin = 1;
	public int levelXPCoin = 1;
	public int levelMagnetCoin = 1;
	public int levelKarmaCoin = 1;
	public int levelCoinBlitz = 1;
	public int levelCometCoin = 1;
	public int levelSidePortalCoin = 1;
	public int levelPrizeCoin = 1;
	public int levelPremiumCoin = 1;
	public int levelJokerCoin = 1;

	// karma power ups of the first table
	public int levelPowerupCoinCage = 1;
	public int levelPowerupCoinQuake = 1;
	public int levelPowerupMegaDozer = 1;
	public int levelPowerupCoinCannon = 1;

	// specials
	public int levelCoinRegenTime = 1;
	public int levelCoinRegenTotal = 1;
	public int levelPrizeLuck = 1;
	public int levelSpecialCoinLuck = 1;

	public mPlayer()
	{
		// Runs on every construction, including the blank player made for a fresh install.
		InitializeSlots(coinUpgrades);
		InitializeSlots(karmaUpgrades);
		InitializeSlots(specialUpgrades);
	}

	private void InitializeSlots(mUpgradeSlot[] slots)
	{
		// mUpgradeSlot is a struct, so each element already exists and is set in place; every slot
		// starts idle, with its research start time set at construction.
		for (int lCount = 0; lCount < slots.Length; lCount++)
		{
			slots[lCount].slotState = SlotState.none;
			slots[lCount].researchStartTime = DateTime.Now;
		}
	}
}
