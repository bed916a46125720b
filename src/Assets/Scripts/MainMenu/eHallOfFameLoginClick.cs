using UnityEngine;

// the hall of fame's ask to sign in: its sign-in button (signIn = true), and its cancel, after which it is not asked again
public class eHallOfFameLoginClick : MonoBehaviour
{
	public bool signIn = false;

	void OnClick()
	{
		// The dialog closes first, whichever button was clicked.
		cHudDialogs.CloseDialog();
		if (signIn)
			cLeaderboards.Authenticate();
		else
			cMasterPrefs.Instance.LoginDailogCanceled = 1;
	}
}
