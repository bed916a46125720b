using UnityEngine;

// The coin lab's buttons: the HUD's lab button, the tabs, a slot's research, speed up and instant upgrade
// buttons (the slot's upgradeId), its info button (upgradeId: the info's index), the OK of the lab's dialogs and the back button.
public class eLabClick : MonoBehaviour {
	public ButtonType type;
	/// <summary>
	/// Read only by tab buttons.
	/// </summary>
	public UpgradeType tab;
	public int upgradeId;

	/// <summary>
	/// Unity saves this field as the member's number, so inserting or reordering members changes
	/// what existing buttons do.
	/// </summary>
	public enum ButtonType {
		open,
		tab,
		research,
		speedUp,
		instant,
		info,
		dialogOk,
		back
	};

	public void OnClick() {
		// Types without a case do nothing.
		switch (type) {
		case ButtonType.open:
			cUI.SetUI(cUI.UI.coinLab);
			break;
		case ButtonType.tab:
			cCoinLab.SetTab(tab);
			break;
		case ButtonType.research:
			cCoinLab.StartResearch(upgradeId);
			break;
		case ButtonType.speedUp:
			cCoinLab.DoSpeedUpUpgrade(upgradeId);
			break;
		case ButtonType.instant:
			cCoinLab.DoInstantUpgrade(upgradeId);
			break;
		case ButtonType.info:
			cCoinLab.ShowInfoDialog(upgradeId);
			break;
		case ButtonType.dialogOk:
			cCoinLab.DialogClosed();
			break;
		case ButtonType.back:
			cUI.SetUI(cUI.UI.mainMenu);
			break;
		}
	}
}
