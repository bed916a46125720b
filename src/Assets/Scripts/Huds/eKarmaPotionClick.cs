using UnityEngine;

// The HUD's karma potion button: opens the instant karma dialog.
public class eKarmaPotionClick : MonoBehaviour
{
	void OnClick()
	{
		cInstantKarma.ShowInstantKarmaDialog();
	}
}
