using UnityEngine;

// the wheel's "get more spin tokens" dialog: goes to the shop, which comes back to the wheel when closed
public class eWheelMoreTokensOk : MonoBehaviour
{
	void OnClick()
	{
		cWheel.MoreTokensDialogClosed();
		cUI.redirectOnCloseUI = cUI.UI.grandWheel;
		cUI.sender = cUI.UI.grandWheel;
		cUI.SetUI(cUI.UI.shop);
	}
}
