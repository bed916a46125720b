/*
 * Closes the prize cabinet's dialog on click without selling anything.
 */
using UnityEngine;

public class eConfirmCancel : MonoBehaviour
{
	void OnClick()
	{
		cPrizeCabinet.HideDialog();
	}
}
