/*
 * On click, adds prize 4 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeChoco : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 4, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 4, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 4, 2);
		cPlayerEditor.Refresh();
	}
}
