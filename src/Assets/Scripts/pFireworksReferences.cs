using UnityEngine;

// the firework prefabs: on the table, on the quest map and on the slot machine
public class pFireworksReferences : MonoBehaviour
{
	/// <summary>
	/// No suffix is the table's set; the Quest and Slot suffixes name the other two places.
	/// </summary>
	public GameObject purpleFireworks;
	public GameObject redFireworks;
	public GameObject yellowFireworks;

	public GameObject purpleFireworksQuest;
	public GameObject redFireworksQuest;
	public GameObject yellowFireworksQuest;

	public GameObject purpleFireworksSlot;
	public GameObject redFireworksSlot;
	public GameObject yellowFireworksSlot;
}
