// Strength of an upgraded power at one level (economy data).
public class mUpgradeValues
{
	public float value1;	// a count (pigmy umbrellas)
	/// <summary>
	/// Looked up by keys of the form karma type, underscore, level, e.g. "4_2".
	/// </summary>
	public float value3;	// the amount (seconds, cannon balls, coins)
}
