/*
 * A MonoBehaviour holding a single private flag that starts false.
 */
using UnityEngine;

public class cAdMobWp8Helper : MonoBehaviour {

	private bool showVideo=false;
}
