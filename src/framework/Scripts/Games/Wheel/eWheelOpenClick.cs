using UnityEngine;

// the main menu's grand wheel button: opens the wheel
public class eWheelOpenClick : MonoBehaviour
{
	void OnClick()
	{
		cUI.SetUI(cUI.UI.grandWheel);
	}
}
