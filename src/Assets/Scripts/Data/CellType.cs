// Kinds of quest cells, numbered as mQuestCell.Type.
public enum CellType
{
	/// <summary>
	/// Values are cast from economy data, so keep these numbers fixed.
	/// </summary>
	PalyerStat = 1,
	Diamond = 2,
	Prize = 3,
	ChipUpgrade = 4,
	KarmaUpgrade = 5,
	SpecialUpgrade = 6,
	CoinScoreThreshold = 7,
	LockedDiamond = 8
}
