using UnityEngine;

// the Facebook connect button, the link with Facebook banner and the retrieve (saved game found) buttons
public class eFBConnectClick : MonoBehaviour
{
	void OnClick()
	{
		cFBStateManager.Retrieve();
	}
}
