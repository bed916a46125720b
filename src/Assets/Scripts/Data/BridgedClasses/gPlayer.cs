// The old (pre cMasterPrefs) player data, loaded by cPlayerPrefs (from PlayerPrefs or the server's answer)
// and read by cMasterPrefsConverter when cMasterPrefs has no value of its own yet.
public static class gPlayer
{
	public static mPlayer data;
	public static mPlayerExt dataExt;
	public static mPlayerExt2 dataExt2;
	/// <summary>
	/// Each stored prize array is indexed [tableId, colour], as ConvertPrize reads it.
	/// </summary>
	public static mStoredPrizes storedPrizes;
}
