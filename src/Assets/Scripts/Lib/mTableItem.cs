// the old (pre cMasterPrefs) record of an item lying on a table, kept as XML in PlayerPrefs
public class mTableItem
{
	public string prefabName = string.Empty;
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
}
