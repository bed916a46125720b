using System.Collections;
using UnityEngine;

/// <summary>
/// 	A single prize item slot could fit/sell different prizes for different decor dependdent tables
/// </summary>
public class eSellPrizeBtn : MonoBehaviour
{
	/// <summary>
	/// prizeId, colorId and tableId together identify what this slot sells.
	/// </summary>
	public int prizeId;
	public int colorId;
	pUIPrizeCabinetReferences refs;
	public int tableId;

	// //--------------------------------------------------------------------------
	/// <summary>
	/// 	assigned to the object script on a prize cabinet
	/// </summary>
	void Start()
	{
		// GameObject.Find returns null if no active object has this name, and GetComponent then
		// throws.
		refs = GameObject.Find("UIPrizeCabinetReferences").GetComponent<pUIPrizeCabinetReferences>();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 	Sells the prize of this slot, prompting for confirmation
	///		from the user when it is an important prize
	/// </summary>
	void OnClick()
	{
		// The selection is stored first, because the confirm path and SellSelectedPrize both read
		// it.
		cPrizeCabinet.SetSelectedPrizeInfo(this.prizeId, this.colorId, this.tableId);
		if (cPrizeData.IsImportantPrize(this.tableId, this.prizeId, this.colorId))
		{
			cPrizeCabinet.sellbuttonPos = this.gameObject.transform.localPosition;
			cPrizeCabinet.ShowSellConfirmationDialog(this.prizeId, this.colorId, this.tableId);


		}
		else
		{
			cPrizeCabinet.SellSelectedPrize(); //sell when prompting is not needed
			// The sale happens before the float starts. Labels refresh after 0.35 s, while the
			// 0.75 s float is still running.
			FloatCoinsAndBucks();
			// refs hosts the coroutine because RefreshLables is static and needs a MonoBehaviour
			// to run on.
			refs.StartCoroutine(RefreshLables());
		}
	}

	void FloatCoinsAndBucks()
	{
		// Without arguments, iTween.Stop stops every iTween in the scene, not just the float
		// tweens.
		iTween.Stop();
		refs.floatingBucks.SetActive(true);
		refs.floatingCoins.SetActive(true);

		refs.floatingBucks.transform.localPosition = this.gameObject.transform.localPosition;
		refs.floatingCoins.transform.localPosition = this.gameObject.transform.localPosition;

		Hashtable hash = new Hashtable();

		// Both paths start at the bucks position and end one unit above the drag camera, at x
		// 1004.22 and 1004.1.
		Vector3[] path1 = new Vector3[] { refs.floatingBucks.transform.position,
				new Vector3(1004.22f, refs.dragCamera.transform.position.y + 1f,0)};

		Vector3[] path2 = new Vector3[] {refs.floatingBucks.transform.position,
				new Vector3(1004.1f, refs.dragCamera.transform.position.y+ 1f,0)};

		hash.Add("time", 0.75f);
		hash.Add("easetype", iTween.EaseType.easeOutCubic);
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("path", path1);
		iTween.MoveTo(refs.floatingBucks, hash);

		// The same Hashtable is reused, and Add throws on an existing key, so it is cleared first.
		hash.Clear();
		hash.Add("time", 0.75f);
		hash.Add("easetype", iTween.EaseType.easeOutCubic);
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("path", path2);
		iTween.MoveTo(refs.floatingCoins, hash);


	}

	//acts as a delay script for updating cabinet current itmes
	public static System.Collections.IEnumerator RefreshLables()
	{
		yield return new WaitForSeconds(0.35f);
		cPrizeCabinet.RefreshCountLables();
	}
}
