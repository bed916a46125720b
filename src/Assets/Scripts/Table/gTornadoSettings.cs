using System.Collections.Generic;

// Tornado and Spirit Call strengths by upgrade level, loaded by cSettingsLoader.
public static class gTornadoSettings
{
	/// <summary>
	/// Keyed by upgrade level; the jungle event Spirit Call always reads key 5.
	/// </summary>
	public static Dictionary<int, mTornado> tornadoList = new Dictionary<int, mTornado>();
}
