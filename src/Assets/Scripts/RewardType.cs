/// <summary>
/// Kinds of reward a player can be given, five in all.
/// </summary>
public enum RewardType
{
	Coins,
	Bucks,
	SpinTokens,
	GoldBars,
	Potions
}
