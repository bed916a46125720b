/*
 * On click, adds prize dropper coins through cData, then updates the HUD's prize dropper bar.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ePrizeBar : MonoBehaviour
{
	//--------------------------------------------------------------------------

	void OnClick()
	{
		cData.AddPrizeDropperCoins();
		cHud.UpdatePrizeDropperBar();
	}
}
