using UnityEngine;

/// <summary>
/// The looping sound and music sources (scene object "AudioReferences", whose own source plays the sounds): each
/// plays while its object is active.
/// </summary>
public class pAudioReferences : MonoBehaviour
{
	/// <summary>
	/// Turned on by cSlot.SpinSlots when a spin starts, and only while the player has sounds on.
	/// </summary>
	public GameObject ReelRolling;
	public GameObject tableMusic;
	public GameObject questMusic;
}
