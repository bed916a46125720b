/*
 * A component whose OnClick does nothing when clicked.
 */
using UnityEngine;

public class eCoinSCoreInstantUnlock : MonoBehaviour
{
	void OnClick()
	{
	}
}
