/*
 * On click, raises the saved XP by ten and then refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePlusXP10 : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cMasterPrefs.Instance.XP += 10;
		cPlayerEditor.Refresh();
	}
}
