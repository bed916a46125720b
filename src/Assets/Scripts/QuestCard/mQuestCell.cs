// One cell of a quest card (economy data): what the player must have to unlock it.
public class mQuestCell
{
	// same numbers as CellType
	public enum Type
	{
		/// <summary>
		/// A tap on an empty cell does nothing.
		/// </summary>
		empty = 0,
		gold = 1,				// gold bars
		bucks = 2,				// party bucks
		prize = 3,				// prizeId of prizeColor, quantity of them
		upgradesChip = 4,		// chip prizeId at level quantity
		upgradesKarma = 5,
		upgradesSpecial = 6,
		coins = 7,				// coin score
		diamonds = 8
	}

	public Type type = Type.empty;
	/// <summary>
	/// For upgrade cells this is the level to reach, and it must be at least 1.
	/// </summary>
	public int quantity;
	/// <summary>
	/// 1-based, because the sprite tables read prizeId - 1.
	/// </summary>
	public int prizeId;
	public int prizeColor;		// 0 yellow, 1 blue, 2 red
	public int key;				// key that buys the cell: gConstants.kBronzeKey, kSilverKey, else golden
}
