// the prize the prize dropper gives next on a table, saved by cMasterPrefs as JSON
public class mNextPrize
{
	public int prizeId;
	/// <summary>
	/// Colour index 0 to 2, numbered as cPool numbers its colour pools.
	/// </summary>
	public int prizeColor;
}
