// the tables (islands): the value is the table id of cMasterPrefs.TableId
public enum TableType
{
	/// <summary>
	/// Also the first index of the old stored prize arrays.
	/// </summary>
	TT_First = 0,
	TT_Jungle = 1
}
