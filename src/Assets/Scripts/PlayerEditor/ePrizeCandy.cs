/*
 * On click, adds prize 1 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeCandy : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 1, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 1, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 1, 2);
		cPlayerEditor.Refresh();
	}
}
