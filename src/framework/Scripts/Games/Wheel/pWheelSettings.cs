using UnityEngine;

// Spin feel of the prize wheel, in degrees and seconds. The wheel turns backwards (negative speeds); the speeds it
// loses slowing down are small enough that, at 30 frames a second, it stops within the 7 degrees cWheel keeps from a
// slot's edges.
public class pWheelSettings : MonoBehaviour
{
	public float spinMaxSpeed = -400f;
	public float spinDecel = 160f;
	public float spinCoastSpeed = -40f;
	public float spinCoastDecel = 20f;
	public float spinAudioTickDistance = 22.5f;
}
