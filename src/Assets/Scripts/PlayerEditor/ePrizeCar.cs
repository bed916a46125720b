/*
 * On click, adds prize 8 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeCar : MonoBehaviour
{
	//--------------------------------------------------------------------------
	
	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 8, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 8, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 8, 2);
		cPlayerEditor.Refresh();
	}
}
