/*
 * On click, adds every prize from 1 to 10, for each third-argument value 0 to 2, amount times to
 * the current table.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeMaxOut : MonoBehaviour
{
	public int amount = 5;

	//--------------------------------------------------------------------------

	void OnClick()
	{
		int tableId = cMasterPrefs.Instance.TableId;

		// With amount 5, AddPrize runs 5 × 10 × 3 = 150 times; the editor refreshes once, after
		// all of them.
		for (int i = 0; i < amount; i++)
		{
			for (int prize = 1; prize <= 10; prize++)
			{
				cPrizeData.AddPrize(tableId, prize, 0);
				cPrizeData.AddPrize(tableId, prize, 1);
				cPrizeData.AddPrize(tableId, prize, 2);
			}
		}

		cPlayerEditor.Refresh();
	}
}
