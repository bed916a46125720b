// the old (pre cMasterPrefs) state of a quest card, kept as XML in PlayerPrefs
public class mQuestCardState
{
	public int Id;
	public bool cardLockState;
	public bool cardRevealState;
	public bool[] cellsStateList = new bool[12];
}
