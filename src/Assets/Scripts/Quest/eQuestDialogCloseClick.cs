/*
 * Closes the dialog that is this button's parent, hides the blocker and limits the jigsaw camera's
 * events to the UIQuest layer.
 */
using UnityEngine;

public class eQuestDialogCloseClick : MonoBehaviour
{
	void OnClick()
	{
		var dlgRefs = GameObject.Find("quest_dialogs_references").GetComponent<pQuestDialogReferences>();
		// parent is a dialog
		gameObject.transform.parent.gameObject.SetActive(false);
		dlgRefs.blocker.SetActive(false);

		cQuest.refs.jigsawCam.eventReceiverMask = 1 << LayerMask.NameToLayer("UIQuest");

	}
}
