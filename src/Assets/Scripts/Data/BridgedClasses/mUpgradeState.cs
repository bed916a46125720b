using System;

// the state of an upgrade, saved by cMasterPrefs as JSON: its level, slot state (SlotState as int)
// and the unix time its research started
public class mUpgradeState
{
	public int upgradelevel;
	public int slotState = (int)SlotState.none;
	/// <summary>
	/// Unix time in an int; go through SetResearchTime and GetResearchTime to convert it.
	/// </summary>
	public int researchStartTime;

	public DateTime GetResearchTime()
	{
		return cUtils.ConvertFromUnixToTime(researchStartTime);
	}

	public void SetResearchTime(DateTime time)
	{
		researchStartTime = cUtils.ConvertFromTimeToUnix(time);
	}
}
