// Cost and time of researching an upgrade level (economy data).
public class mResearchSpeedup
{
	public float researchTime;	// seconds
	public int dollars;			// bucks to finish a running research
	public int instantCost;		// bucks to upgrade without research
}
