/*
 * On click, runs cQuest.OnClose before switching the UI to the main menu.
 */
using UnityEngine;

public class eQuestCloseClick : MonoBehaviour
{
	void OnClick()
	{
		cQuest.OnClose();
		cUI.SetUI(cUI.UI.mainMenu);
	}
}
