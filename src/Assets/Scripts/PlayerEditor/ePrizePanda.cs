/*
 * On click, adds prize 7 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizePanda : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 7, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 7, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 7, 2);
		cPlayerEditor.Refresh();
	}
}
