/*
 * On click, adds increment to the saved XP, which is 100 unless the Inspector overrides it, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePlusXP100 : MonoBehaviour
{
	public int increment = 100;

	//--------------------------------------------------------------------------

	void OnClick()
	{
		cMasterPrefs.Instance.XP += increment;
		cPlayerEditor.Refresh();
	}
}
