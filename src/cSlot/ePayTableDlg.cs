/*
 * Slides the pay table in from x 690 to zero and out from zero to x -690, reusing one
 * TweenPosition, and switches a touch blocker along with it.
 */
using UnityEngine;

public class ePayTableDlg : MonoBehaviour
{
    public GameObject touchBlocker;
    public GameObject payTableDlg;
    public TweenPosition payTableAnimTween;

    public void ShowPayTableDlg() {
        // Cancels any pending hide, so reopening within 0.3 s of a close isn't undone by the
        // delayed deactivation.
        CancelInvoke("HideDlg");

        touchBlocker.SetActive(true);
        payTableDlg.SetActive(true);
        payTableAnimTween.from = new Vector3(690, 0, 0);
        payTableAnimTween.to = Vector3.zero;
        payTableAnimTween.Reset();
        payTableAnimTween.enabled = true;
    }

    public void HidePayTableDlg() {

        // Deactivation waits 0.3 s so the slide-out can play before the dialog and blocker turn
        // off.
        Invoke("HideDlg", 0.3f);
        payTableAnimTween.from = Vector3.zero;
        payTableAnimTween.to = new Vector3(-690, 0, 0);
        payTableAnimTween.Reset();
        payTableAnimTween.enabled = true;
    }

    private void HideDlg() {
        touchBlocker.SetActive(false);
        payTableDlg.SetActive(false);
    }
}
