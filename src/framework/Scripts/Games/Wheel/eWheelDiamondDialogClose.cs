using UnityEngine;

// the wheel's diamonds won dialog: close button
public class eWheelDiamondDialogClose : MonoBehaviour
{
	void OnClick()
	{
		cWheel.HideDiamondDialog();
	}
}
