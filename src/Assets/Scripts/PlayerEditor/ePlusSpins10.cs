/*
 * Adds count spin tokens (10 unless changed in the Inspector) to the saved prefs on click, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePlusSpins10 : MonoBehaviour
{
	public int count = 10;

	//--------------------------------------------------------------------------

	void OnClick()
	{
		cMasterPrefs.Instance.SpinTokens += count;
		cPlayerEditor.Refresh();
	}
}
