/// <summary>
/// The coin lab's three upgrade tabs, also used to look up upgrade levels.
/// </summary>
public enum UpgradeType
{
	Chip,
	Karma,
	Special
}
