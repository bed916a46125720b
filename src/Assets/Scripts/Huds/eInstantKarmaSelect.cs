using UnityEngine;

// A power of the instant karma dialog: one potion fills the karma bar with this power.
public class eInstantKarmaSelect : MonoBehaviour
{
	public int karmaType;

	void OnClick()
	{
		cInstantKarma.GetInstantKarma(karmaType);
	}
}
