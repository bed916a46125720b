using UnityEngine;

// the HUD's upcoming prize (the prize bar's end): opens the dialog to change the upcoming prize
public class eUpcomingPrizeClick : MonoBehaviour
{
	void OnClick()
	{
		cHudDialogs.ShowChangeUpcomingDialog();
	}
}
