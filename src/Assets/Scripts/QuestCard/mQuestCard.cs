using System.Collections.Generic;

// A quest card (economy data): its 12 cells.
public class mQuestCard
{
	/// <summary>
	/// Indexed by cell index 0 to 11, which is cellId - 1.
	/// </summary>
	public List<mQuestCell> cellsList = new List<mQuestCell>();
}
