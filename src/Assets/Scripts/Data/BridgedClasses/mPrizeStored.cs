// the old (pre cMasterPrefs) count of one prize in one colour
public struct mPrizeStored
{
	/// <summary>
	/// Only this count is carried over by cMasterPrefsConverter.
	/// </summary>
	public int totalCount;
}
