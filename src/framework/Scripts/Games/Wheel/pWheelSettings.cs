using UnityEngine;

// Spin feel of the prize wheel, in degrees and seconds. The wheel turns backwards (negative speeds).
public class pWheelSettings : MonoBehaviour
{
	public float spinMaxSpeed = -720f;
	public float spinDecel = 315f;
	public float spinCoastSpeed = -90f;
	public float spinCoastDecel = 45f;
	public float spinAudioTickDistance = 22.5f;
}
