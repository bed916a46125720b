/*
 * Shows or hides the LoadingUI held by the AppstateHelper on "permanentUI". Init must run first;
 * until it has found that reference, Show and Hide do nothing.
 */
using UnityEngine;

public static class cLoadingView
{
	private static AppstateHelper refs;

	public static void Init ()
	{
		refs = GameObject.Find ("permanentUI").GetComponent <AppstateHelper>();
	}

	public static void Show ()
	{
		LoadingUISetActive (true);
	}

	public static void Hide ()
	{
		LoadingUISetActive (false);
	}

	static void LoadingUISetActive (bool active)
	{
		if (refs != null && refs.LoadingUI != null) {
			NGUITools.SetActive (refs.LoadingUI, active);
		}		
	}
}
