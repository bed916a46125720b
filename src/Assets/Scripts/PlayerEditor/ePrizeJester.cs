/*
 * On click, adds prize 10 to the current table once for each third-argument value 0, 1 and 2, then
 * refreshes the player editor.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeJester : MonoBehaviour
{
	//--------------------------------------------------------------------------

	void OnClick()
	{
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 10, 0);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 10, 1);
		cPrizeData.AddPrize(cMasterPrefs.Instance.TableId, 10, 2);
		cPlayerEditor.Refresh();
	}
}
