/*
 * Holds the menu dialog group, its menu references and timer label.
 */
using UnityEngine;

// the hud's dialogs
public class pUIHudDialogReferences : MonoBehaviour
{
	public GameObject menuDlgGroup;
	public pMenuRefs MenuRefs;
	public UILabel starterPackTimer;
}
