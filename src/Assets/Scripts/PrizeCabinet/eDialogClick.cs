/*
 * Handles the Yes and No buttons of the prize cabinet's sell dialog. Both hide the dialog; only
 * Yes sells the prize held in cPrizeCabinet's current prize id, color and table fields and then
 * starts the floating coins and bucks. A static coroutine refreshes the cabinet's count labels
 * after a short delay.
 */
using UnityEngine;
using System.Collections;

public class eDialogClick: MonoBehaviour 
{
	public enum Type
	{
		Yes,
		No
	}

	/// <summary>
	/// Picks the Yes or No behavior and is set on each button in the Inspector.
	/// </summary>
	public Type type;
	pUIPrizeCabinetReferences refs;

	void OnClick()
	{
		cPrizeCabinet.HideDialog();
		if (Type.Yes == type)
		{
			// The sale reads cPrizeCabinet's current fields, so they must already hold the chosen
			// slot when Yes is pressed.
			cPrizeCabinet.SellPrize(cPrizeCabinet.currentPrizeId, cPrizeCabinet.currentPrizeColor, cPrizeCabinet.currentTableId);
			cPrizeCabinet.FloatCoinsAndBucks();
		}
		else
		{
			// nothing to do here
		}

	}

	void FloatCoinsAndBucks()
	{
		DebugUtility.Debug.Log("Flaot away");
		refs = cPrizeCabinet.pcRefs;

		iTween.Stop();
		refs.floatingBucks.SetActive(true);
		refs.floatingCoins.SetActive(true);

		refs.floatingBucks.transform.localPosition = this.gameObject.transform.localPosition;
		refs.floatingCoins.transform.localPosition = this.gameObject.transform.localPosition;

		Hashtable hash = new Hashtable();

		Vector3[] path1 = new Vector3[] { refs.floatingBucks.transform.position,
				new Vector3(1004.22f, refs.dragCamera.transform.position.y + 1f,0)};

		Vector3[] path2 = new Vector3[] {refs.floatingBucks.transform.position,
				new Vector3(1004.1f, refs.dragCamera.transform.position.y+ 1f,0)};

		hash.Add("time", 0.75f);
		hash.Add("easetype", iTween.EaseType.easeOutCubic);
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("path", path1);
		iTween.MoveTo(refs.floatingBucks, hash);

		hash.Clear();
		hash.Add("time", 0.75f);
		hash.Add("easetype", iTween.EaseType.easeOutCubic);
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("path", path2);
		iTween.MoveTo(refs.floatingCoins, hash);


	}

	/// <summary>
	/// Waits 0.35 seconds and then refreshes the count labels; it runs only when started with
	/// StartCoroutine.
	/// </summary>
	public static IEnumerator RefreshLables()
	{
		yield return new WaitForSeconds(0.35f);
		cPrizeCabinet.RefreshCountLables();
	}

}
