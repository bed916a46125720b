using UnityEngine;

// the wheel's "get more spin tokens" dialog: close button
public class eWheelMoreTokensClose : MonoBehaviour
{
	void OnClick()
	{
		cWheel.MoreTokensDialogClosed();
	}
}
