// Prizes a lab research takes (economy data): prize1 yellow, prize2 blue, prize3 red.
public class mRecipe
{
	/// <summary>
	/// Prize id only; the colour is implied by which of the three fields holds it.
	/// </summary>
	public int prize1;
	public int prize1Count;
	public int prize2;
	public int prize2Count;
	public int prize3;
	public int prize3Count;
}
