namespace DebugUtility
{
	// The game's log: used in place of UnityEngine.Debug, it logs in debug builds only.
	public static class Debug
	{
		public static void Log(object message)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log(message);
			}
		}
	}
}
