using UnityEngine;

// an item lying on a table, saved by cMasterPrefs as JSON: the prefab it is made from, where it lies and how it is turned
public class mTableItemState : mTableItem
{
	public void Populate(mTableInstance tableInstance)
	{
		GameObject source = tableInstance.prefab != null ? tableInstance.prefab : tableInstance.instance;
		prefabName = source.name;

		Vector3 position = tableInstance.instance.transform.position;
		posX = position.x;
		posY = position.y;
		posZ = position.z;

		Vector3 rotation = tableInstance.instance.transform.rotation.eulerAngles;
		rotX = rotation.x;
		rotY = rotation.y;
		rotZ = rotation.z;
	}

	public void Populate(mTableItem oldItem)
	{
		prefabName = oldItem.prefabName;
		posX = oldItem.posX;
		posY = oldItem.posY;
		posZ = oldItem.posZ;
		rotX = oldItem.rotX;
		rotY = oldItem.rotY;
		rotZ = oldItem.rotZ;
	}
}
