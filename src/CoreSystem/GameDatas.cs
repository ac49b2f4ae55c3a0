namespace CoreSystem
{
	/// <summary>
	/// Game-wide settings; a debugLevel above 0 opens the debug entries. debugSwitch: the debug
	/// switches (2: the battle's win skip at any difficulty).
	/// </summary>
	public static class GameDatas
	{
		public static int debugLevel;
		public static bool[] debugSwitch = new bool[3];
	}
}
