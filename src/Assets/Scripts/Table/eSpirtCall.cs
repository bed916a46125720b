using UnityEngine;

/// <summary>
/// 	The Spirit Call power on the jungle table: the spirits whirl over the table for their time, then go away.
/// </summary>
public class eSpirtCall : eTornado
{
	protected override void SetOn(bool on)
	{
		// Same spin and timing as the tornado; only the flag it sets differs.
		cTable.spiritCall = on;
	}
}
