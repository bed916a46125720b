// Tornado / Spirit Call strength at one upgrade level (economy data).
public class mTornado
{
	public float duration;	// seconds
	/// <summary>
	/// Any count other than 1 or 2 spawns the level 3 spirits.
	/// </summary>
	public int spirtCount;	// spirits summoned by Spirit Call, 1 to 3
}
