// the counts of one prize of a table in its three colours, saved by cMasterPrefs as JSON
public class mPrizeSet
{
	/// <summary>
	/// Field names are the JSON keys, so renaming one loses saved counts.
	/// </summary>
	public int yellowCount;
	public int blueCount;
	public int redCount;
}
