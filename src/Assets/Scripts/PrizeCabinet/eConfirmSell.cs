/*
 * On click, hides the dialog, starts the floating coins and bucks, then sells the selected prize.
 */
using UnityEngine;

public class eConfirmSell : MonoBehaviour
{
	void OnClick()
	{
		cPrizeCabinet.HideDialog();
		cPrizeCabinet.FloatCoinsAndBucks();
		cPrizeCabinet.SellSelectedPrize();
	}
}
