using UnityEngine;

// the main menu dialog's close button
public class eMenuCloseClick : MonoBehaviour
{
	/// <summary>
	/// This also frees the HUD dialog flag and restarts play area analytics.
	/// </summary>
	void OnClick()
	{
		cMainMenu.CloseMenuDialog();
	}
}
