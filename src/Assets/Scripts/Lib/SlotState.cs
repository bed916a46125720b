// the state of an upgrade slot in the coin lab: stored as int in mUpgradeState.slotState
public enum SlotState
{
	none = 0,
	inProgress = 1
}
