using UnityEngine;

// an item spawned on the table (gSimulation.tableItems_Ocean / _Jungle): the object and the prefab it was made from
public class mTableInstance
{
	public GameObject prefab;
	public GameObject instance;
}
