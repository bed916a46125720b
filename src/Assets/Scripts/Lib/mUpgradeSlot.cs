using System;

// the old (pre cMasterPrefs) state of an upgrade slot, kept as XML in PlayerPrefs
public struct mUpgradeSlot
{
	public DateTime researchStartTime;
	public SlotState slotState;
}
