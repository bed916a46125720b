/// <summary>
/// The sales the game runs.
/// </summary>
public static class cSaleSettings
{
	/// <summary>
	/// 1 while the weekend sale is on (20% off in the shop on Saturdays and Sundays, see cUtils.IsWeekend), 0 when off.
	/// </summary>
	public static int isWeekendSale = 1;
}
