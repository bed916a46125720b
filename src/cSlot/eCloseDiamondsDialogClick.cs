/*
 * On click, hides the slot machine's diamond dialog through cSlot.HideDiamondDialog.
 */
using UnityEngine;

public class eCloseDiamondsDialogClick : MonoBehaviour {
	
	void OnClick () {
         cSlot.HideDiamondDialog();
	}
}
