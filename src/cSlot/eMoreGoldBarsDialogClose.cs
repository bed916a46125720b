/*
 * On click, only hides the slot machine's gold bar dialog.
 */
using UnityEngine;

public class eMoreGoldBarsDialogClose : MonoBehaviour {

	
	void OnClick(){
        cSlot.HideMoreGoldBarDialog();
    }
}
