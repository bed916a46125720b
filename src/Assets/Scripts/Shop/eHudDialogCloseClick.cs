using UnityEngine;

// the close and OK buttons of the HUD's dialogs (cHudDialogs): the dialog on top closes and the next waiting one comes up
public class eHudDialogCloseClick : MonoBehaviour
{
	void OnClick()
	{
		cHudDialogs.CloseDialog();
	}
}
