/// <summary>
/// Two scroll directions, Left and Right, with the default values 0 and 1.
/// </summary>
public enum ScrollDirectiion
{
	Left,
	Right
}
