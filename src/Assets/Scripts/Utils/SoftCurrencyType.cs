/// <summary>
/// Kinds of soft currency; enum order gives each its int value.
/// </summary>
public enum SoftCurrencyType
{
	Bucks,
	GoldBars,
	SpinTokens,
	InstantKarma
}
