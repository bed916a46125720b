using UnityEngine;

public class eQuestClicked : MonoBehaviour
{
	public bool isMainMenuRedirect = false;

	/// <summary>
	/// Register Mouse Click to View the Quests CanvAS
	/// </summary>
	void OnClick()
	{
		// While a power-up is active, the quest screen stays closed and only a sound plays.
		if (cHud.isPowerUpActive())
		{
			cAudio.PlaySound(cAudio.Sound.tutorialProgress);
			return;
		}

		cAnalyticsInterface.MenuSelected("Quest");
		gSimulation.isMenuRedirected = isMainMenuRedirect;
		cUI.SetUI(cUI.UI.quest);
	}
}
