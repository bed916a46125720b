/*
 * Handles taps on the quest map islands, using the object's own name to pick the island. Castle
 * islands open the main menu for a table, and the others load their quest card prefab with a
 * bottom bar. Most islands are gated on the previous card in a chain being revealed. Some locked
 * islands only show lock icons and still load their card, while the jungle ones stop with a dialog
 * when the jungle table is locked. The collider is disabled on each tap and re-enabled wherever
 * the tap is refused.
 */
using UnityEngine;

//------------------------------------------------------------------------------

/// <summary>
/// OnClick script for the quest map islands. Loads their own
/// Cards and shows the Bottom Bar.
/// </summary>
public class eQuestIslandClick : MonoBehaviour
{
	//--------------------------------------------------------------------------
	bool shouldIgnoreTouch = false;

	/// <summary>
	/// Any drag over the island sets the flag that makes OnClick ignore the tap.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		shouldIgnoreTouch = true;
	}

	/// <summary>
	/// Releasing the press clears the flag for the next touch.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (isPressed == false)
		{
			shouldIgnoreTouch = false;
		}
	}

	public void OnClick()
	{
		if (shouldIgnoreTouch) return;
		// Disabled first so that repeated taps cannot open a card twice; the refused branches
		// below turn it back on.
		gameObject.GetComponent<BoxCollider>().enabled = false;

		// The name must match one of these strings exactly; any other name does nothing and leaves
		// the collider disabled.
		switch (this.gameObject.name)
		{
			case "island_castle":
				OpenMainMenu((int)TableType.TT_First);
				break;
			case "island_cannon":
				// Cannon has no lock check. previousTier is set equal to currentTier so that
				// OpenMainMenu can later copy it back.
				gSimulation.currentQuestIsland = 4;
				gSimulation.currentTier = cQuestData.cCard_Cannon;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Cannon");
				break;
			case "island_shield":
				// Shield needs the Cannon card revealed. When it is not revealed, lock icons show
				// and the collider returns, but with no return statement the Shield card still
				// loads.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Cannon) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}

				gSimulation.currentQuestIsland = 1;
				gSimulation.currentTier = cQuestData.cCard_Shield;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Shield");
				break;
			case "island_dozer":
				// Dozer follows the same pattern, gated by the Shield card.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Shield) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				gSimulation.currentQuestIsland = 3;
				gSimulation.currentTier = cQuestData.cCard_MegaDozer;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Dozer");
				break;
			case "island_tornado":
				// Tornado is gated by the MegaDozer card, again without stopping the load.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_MegaDozer) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				gSimulation.currentQuestIsland = 5;
				gSimulation.currentTier = cQuestData.cCard_Tornado;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Tornado");
				break;
			case "island_pigme":
				// Pigme is gated by the Shield card; unlike the islands above, it returns after
				// the jungle castle dialog, so no card loads.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Shield) == false)
				{
					cQuest.showJungleCastleLockDialog(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
					return;
				}
				gSimulation.currentQuestIsland = 9;
				gSimulation.currentTier = cQuestData.cCard_Pigme;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Pigme");
				break;
			case "island_angry_monkey":
				// Example: with Pigme unrevealed and both Cannon and Shield revealed, lock icons
				// show and the AngryMonkey card still loads. If either of those two is unrevealed,
				// the jungle castle dialog shows and the tap stops here.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Pigme) == false)
				{
					gameObject.GetComponent<BoxCollider>().enabled = true;
					if (IsJungleTableUnlocked())
					{
						cQuest.showISlandLockedIcons(); // force lock by Islands
					}
					else
					{
						cQuest.showJungleCastleLockDialog();
						return;
					}
				}
				gSimulation.currentQuestIsland = 8;
				gSimulation.currentTier = cQuestData.cCard_Monkey;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("AngryMonkey");
				break;
			case "island_fence":
				// Fence repeats this check against the Monkey card.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Monkey) == false)
				{
					gameObject.GetComponent<BoxCollider>().enabled = true;
					if (IsJungleTableUnlocked())
					{
						cQuest.showISlandLockedIcons(); // force lock by Islands
					}
					else
					{
						cQuest.showJungleCastleLockDialog();
						return;
					}
				}
				gSimulation.currentQuestIsland = 6;
				gSimulation.currentTier = cQuestData.cCard_Fence;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Fence");
				break;
			case "island_spirit":
				// Spirit repeats it against the Fence card.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Fence) == false)
				{
					gameObject.GetComponent<BoxCollider>().enabled = true;
					if (IsJungleTableUnlocked())
					{
						cQuest.showISlandLockedIcons(); // force lock by Islands
					}
					else
					{
						cQuest.showJungleCastleLockDialog();
						return;
					}
				}
				gSimulation.currentQuestIsland = 10;
				gSimulation.currentTier = cQuestData.cCard_Spirt;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Spirt");
				break;
			case "island_jungle_castle":
				// Uses the same test as IsJungleTableUnlocked; when it fails, the dialog shows and
				// the collider comes back.
				if (cQuestData.IsCardRevealed(cQuestData.cCard_Cannon) && cQuestData.IsCardRevealed(cQuestData.cCard_Shield))
				{
					OpenMainMenu((int)TableType.TT_Jungle);
				}
				else
				{
					cQuest.showJungleCastleLockDialog();
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				DebugUtility.Debug.Log("jungle castle clicked...");
				break;
		}
	}

	/// <summary>
	/// Stores newTableId as the table id, clears the quest island to 0, restores currentTier from
	/// previousTier and closes the quest before switching to the main menu.
	/// </summary>
	private void OpenMainMenu(int newTableId)
	{
		//Can cause problems so making sure that button is disabled after use
		gameObject.GetComponent<BoxCollider>().enabled = false;

		gSimulation.isMenuRedirected = false;

		bool isSame = cMasterPrefs.Instance.TableId == newTableId;

		cMasterPrefs.Instance.TableId = newTableId;

		gSimulation.currentQuestIsland = 0;
		gSimulation.currentTier = gSimulation.previousTier;
		cQuest.OnClose();
		cUI.SetUI(cUI.UI.mainMenu);
	}

	/// <summary>
	/// Marks the quest card as the active UI, instantiates the named prefab and QuestCardBottomBar
	/// from Resources, and passes both to cQuestCard.OnOpen; every name passed in must exist under
	/// a Resources folder.
	/// </summary>
	public static void LoadCard(string cardPrefab="cannon")
	{
		cUI.activeId = cUI.UI.questCard;
		var card = Instantiate(Resources.Load(cardPrefab)) as GameObject;
		var bottomBar = Instantiate(Resources.Load("QuestCardBottomBar")) as GameObject;
		cQuestCard.OnOpen(card, bottomBar);
	}

	/// <summary>
	/// Returns true when both the Cannon and Shield cards are revealed, the same condition that
	/// opens the jungle castle.
	/// </summary>
	private bool IsJungleTableUnlocked()
	{
		return cQuestData.IsCardRevealed(cQuestData.cCard_Cannon) && cQuestData.IsCardRevealed(cQuestData.cCard_Shield);
	}
}
