// The example that does the engine's part: see README.
public static class Program
{
	public static void Main (string[] args)
	{
	}
}
