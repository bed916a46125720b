using UnityEngine;

// the HUD's menu button: opens the main menu dialog
public class eMenuClick : MonoBehaviour
{
	/// <summary>
	/// NGUI sends OnClick when this object's collider is clicked.
	/// </summary>
	void OnClick()
	{
		cMainMenu.ShowMenuDialog();
	}
}
