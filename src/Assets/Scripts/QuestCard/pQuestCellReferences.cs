using UnityEngine;

// one cell of a quest card
public class pQuestCellReferences : MonoBehaviour
{
	public GameObject cover;		// hides the card's picture until the cell is revealed
	public UISprite icon;			// what the cell asks for
	/// <summary>
	/// Shows "have/need" for prize cells, and the amount needed for other cells.
	/// </summary>
	public UILabel quantity;
}
