/*
 * On click, adds prize 6 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeClock : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 6, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 6, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 6, 2);
		cPlayerEditor.Refresh();
	}
}
