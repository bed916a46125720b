/*
 * On click, leaves the prize cabinet by switching the UI back to the main menu.
 */
using UnityEngine;

public class ePCCloseClicked : MonoBehaviour 
{
	public void OnClick()
	{
		cUI.SetUI( cUI.UI.mainMenu );
	}
}
