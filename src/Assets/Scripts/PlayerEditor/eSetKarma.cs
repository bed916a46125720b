/*
 * On click, sets the current table's karma type to the Inspector-set karmaType, then calls
 * cHud.OnOpen.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class eSetKarma : MonoBehaviour
{
	public int karmaType;

	//--------------------------------------------------------------------------

	void OnClick()
	{
		cTableCurrentKarmas.SetKarmaTypeForCurrentTable(karmaType);
		cHud.OnOpen();
	}
}
