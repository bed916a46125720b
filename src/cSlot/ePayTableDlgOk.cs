/*
 * On click, asks cSlot to hide the pay table dialog.
 */
using UnityEngine;

public class ePayTableDlgOk : MonoBehaviour
{    
    void OnClick() {
		cSlot.HidePayTableDlg();
    }
}
