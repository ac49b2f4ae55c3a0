using System;

namespace DataSet
{
	/// <summary>
	/// The playthrough's progress: route (0 none, 1 law, 2 chaos, 3 true), the law and chaos
	/// parameters, the clear count, the difficulty and its Berserker level (difficulty2), the game
	/// mode (1 practice) and the chapter.
	/// </summary>
	[Serializable]
	public class GameData
	{
		public int route;
		public int law;
		public int chaos;
		public int clear;
		public int difficulty;
		public int difficulty2;
		public int gameMode;
		public int chapter;
	}
}
