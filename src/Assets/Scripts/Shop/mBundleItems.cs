// An extra item of the shop's bundle offer.
public class mBundleItems
{
	public enum ItemType
	{
		none,
		bucks,
		goldBars,
		potion,
		spinToken
	}

	public ItemType itemType = ItemType.none;
	/// <summary>
	/// How many of itemType the bundle holds.
	/// </summary>
	public int value;
}
