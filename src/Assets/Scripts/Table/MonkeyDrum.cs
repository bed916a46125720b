using UnityEngine;

/// <summary>
/// The monkey drum karma power of the jungle table: the monkeys beat their drums and the table quakes
/// (cTable ticks the quake for cData.GetMonkeyDrumDuration and stops the drums when it ends). Scene object "MonkeyDrum".
/// </summary>
public class MonkeyDrum : MonoBehaviour
{
	public GameObject drummers;

	static MonkeyDrum instance = null;

	static MonkeyDrum Instance()
	{
		if(instance == null)
			instance = GameObject.Find("MonkeyDrum").GetComponent<MonkeyDrum>();
		return instance;
	}

	void Start()
	{
		// On scene start, the drummers show only while the quake is still on.
		NGUITools.SetActiveSelf(drummers, cTable.isMonkeyDrumQuakeOn());
	}

	public static void LaunchMonkeyDrum()
	{
		NGUITools.SetActiveSelf(Instance().drummers, true);
		cTable.ActivateMonkeyDrumQuake();
	}

	public static void DeactivateMonkeyDrum()
	{
		cTable.monkeyDrumQuake = false;
		// Uses the cached instance instead of Instance(), so deactivating never searches the
		// scene. If none is cached yet, it only clears the quake and closes the door.
		if(instance != null)
			NGUITools.SetActiveSelf(instance.drummers, false);
		JungleTreeDoor.CloseDoor();
	}
}
