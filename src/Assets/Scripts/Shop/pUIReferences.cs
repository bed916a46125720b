using UnityEngine;

/// <summary>
/// The screen groups that cUI brings up and down (scene object "UIReferences").
/// </summary>
public class pUIReferences : MonoBehaviour
{
	public GameObject uiMainHud;
	public GameObject uiShop;
	public GameObject uiSlotMachine;
	public GameObject uiGrandWheel;
	public GameObject uiCoinLab;
	public GameObject uiQuest;
	public GameObject uiPrizeCabinet;
}
