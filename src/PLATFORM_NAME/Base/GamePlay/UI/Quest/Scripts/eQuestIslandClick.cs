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

	void OnDrag(Vector2 delta)
	{
		shouldIgnoreTouch = true;
	}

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
		gameObject.GetComponent<BoxCollider>().enabled = false;

		switch (this.gameObject.name)
		{
			case "island_castle":
				OpenMainMenu(0);
				break;
			case "island_cannon":
				gSimulation.currentQuestIsland = 4;
				gSimulation.currentTier = 1;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Cannon");
				break;
			case "island_shield":
				if (cQuestData.IsCardRevealed(1) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}

				gSimulation.currentQuestIsland = 1;
				gSimulation.currentTier = 2;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Shield");
				break;
			case "island_dozer":
				if (cQuestData.IsCardRevealed(2) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				gSimulation.currentQuestIsland = 3;
				gSimulation.currentTier = 3;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Dozer");
				break;
			case "island_tornado":
				if (cQuestData.IsCardRevealed(3) == false)
				{
					cQuest.showISlandLockedIcons(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				gSimulation.currentQuestIsland = 5;
				gSimulation.currentTier = 4;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Tornado");
				break;
			case "island_pigme":
				if (cQuestData.IsCardRevealed(2) == false)
				{
					cQuest.showJungleCastleLockDialog(); // force lock by Islands
					gameObject.GetComponent<BoxCollider>().enabled = true;
					return;
				}
				gSimulation.currentQuestIsland = 9;
				gSimulation.currentTier = 5;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Pigme");
				break;
			case "island_angry_monkey":
				if (cQuestData.IsCardRevealed(5) == false)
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
				gSimulation.currentTier = 6;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("AngryMonkey");
				break;
			case "island_fence":
				if (cQuestData.IsCardRevealed(6) == false)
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
				gSimulation.currentTier = 7;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Fence");
				break;
			case "island_spirit":
				if (cQuestData.IsCardRevealed(7) == false)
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
				gSimulation.currentTier = 8;
				gSimulation.previousTier = gSimulation.currentTier;
				LoadCard("Spirt");
				break;
			case "island_jungle_castle":
				if (cQuestData.IsCardRevealed(1) && cQuestData.IsCardRevealed(2))
				{
					OpenMainMenu(1);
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

	public static void LoadCard(string cardPrefab="cannon")
	{
		cUI.activeId = cUI.UI.questCard;
		var card = Instantiate(Resources.Load(cardPrefab)) as GameObject;
		var bottomBar = Instantiate(Resources.Load("QuestCardBottomBar")) as GameObject;
		cQuestCard.OnOpen(card, bottomBar);
	}

	private bool IsJungleTableUnlocked()
	{
		return cQuestData.IsCardRevealed(1) && cQuestData.IsCardRevealed(2);
	}
}
