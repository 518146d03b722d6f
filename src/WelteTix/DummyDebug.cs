namespace WelteTix
{
	/// <summary>
	/// Stands in for UnityEngine.Debug (through a using alias) where logging is compiled out.
	/// </summary>
	public static class DummyDebug
	{
	}
}
