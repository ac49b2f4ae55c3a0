namespace CoreSystem
{
	/// <summary>Game-wide settings; a debugLevel above 0 opens the debug entries.</summary>
	public static class GameDatas
	{
		public static int debugLevel;
	}
}
