using UnityEngine;

/// <summary>
/// The blast-out popups of the HUD (scene object "BlastOuts", one child each): all hidden when the HUD opens.
/// </summary>
public static class cBlastOuts
{
	public static void ResetAll() {
		Transform group = GameObject.Find("BlastOuts").transform;
		for(int i = 0; i < group.childCount; i++) {
			NGUITools.SetActive(group.GetChild(i).gameObject, false);
		}
	}
}
