using UnityEngine;

/// <summary>
/// The door of the jungle tree, that opens when the drum monkeys come out (scene object "JungleTreeDoor").
/// </summary>
public class JungleTreeDoor : MonoBehaviour
{
	public GameObject door;

	const float OPEN_ANGLE = 90f;

	static JungleTreeDoor instance = null;
	public static bool isOpen = false;

	/// <summary>
	/// Found by scene object name and cached; without an object named "JungleTreeDoor" this fails.
	/// </summary>
	static JungleTreeDoor Instance()
	{
		if(instance == null)
			instance = GameObject.Find("JungleTreeDoor").GetComponent<JungleTreeDoor>();
		return instance;
	}

	public static void OpenDoor()
	{
		isOpen = true;
		Instance().door.transform.localRotation = Quaternion.Euler(0, OPEN_ANGLE, 0);
	}

	public static void CloseDoor()
	{
		// Closing an already closed door does nothing and never searches the scene.
		if(!isOpen)
			return;

		isOpen = false;
		Instance().door.transform.localRotation = Quaternion.identity;
	}
}
