/*
 * On click, hides the slot machine's party bucks dialog without opening the shop.
 */
using UnityEngine;

public class eMoreBucksDialogClose : MonoBehaviour {

     void OnClick(){
        cSlot.HideMorePartyBucksDialog();
    }
}
