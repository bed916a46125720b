/// <summary>
/// The direction of an update: tAdd adds, tRemove takes away.
/// </summary>
public enum UpdationType
{
	tAdd,
	tRemove
}
