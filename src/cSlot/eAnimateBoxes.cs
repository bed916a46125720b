/*
 * While enabled, flips parent between active and inactive every 0.2 seconds of game time; OnEnable
 * restarts the interval.
 */
using UnityEngine;

public class eAnimateBoxes : MonoBehaviour {
	float startTime;
	public GameObject parent;
	
	void OnEnable() {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
			if (Time.time - startTime >= 0.2f) {
				startTime = Time.time;
				NGUITools.SetActive(parent, !parent.activeSelf);
			}
	}
}
