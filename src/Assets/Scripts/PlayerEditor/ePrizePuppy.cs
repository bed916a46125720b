/*
 * On click, adds prize 2 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizePuppy : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 2, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 2, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 2, 2);
		cPlayerEditor.Refresh();
	}
}
