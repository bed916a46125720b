/*
 * On click, raises the saved XP by one and then refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------
public class ePlusXP1 : MonoBehaviour
{
	//--------------------------------------------------------------------------
		
	void OnClick()
	{
		cMasterPrefs.Instance.XP++;
		cPlayerEditor.Refresh();
	}
}
