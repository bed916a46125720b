/// <summary>
/// The gold bar products the store sells, one value each.
/// </summary>
public enum IAPGoldbars
{
	IAPGoldbars_v200,
	IAPGoldbars_v500,
	IAPGoldbars_v1200
}
