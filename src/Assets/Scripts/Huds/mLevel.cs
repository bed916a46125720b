// A player level (economy data).
public class mLevel
{
	public int exp;				// total xp at which the level starts
	public int PrizeDropRate;	// coins to bank to fill the prize bar
}
