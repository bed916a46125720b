/*
 * Zeroes the stored prize dropper coins on click; unlike the other editor buttons, it refreshes
 * nothing afterwards.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class eResetPrizeBar : MonoBehaviour
{
	//--------------------------------------------------------------------------

	void OnClick()
	{
		cMasterPrefs.Instance.PrizeDropperCoins = 0;
	}
}
