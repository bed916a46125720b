using UnityEngine;

// the main menu's user profile button (show) and the profile's close button (show = false)
public class eUserProfileClick : MonoBehaviour
{
	public bool show = true;

	void OnClick()
	{
		// Showing refreshes the user stats first; hiding leaves them as they are.
		if (show)
			cMainMenu.ShowUserProfile();
		else
			cMainMenu.HideUserProfile();
	}
}
