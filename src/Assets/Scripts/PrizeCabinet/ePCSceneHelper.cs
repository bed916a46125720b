/*
 * During Awake, passes its own GameObject to cPrizeCabinet.OnOpen, so the cabinet is set up before
 * any Start runs.
 */
using UnityEngine;


public class ePCSceneHelper : MonoBehaviour
{
	void Awake()
	{
		cPrizeCabinet.OnOpen(this.gameObject);
	}
}
