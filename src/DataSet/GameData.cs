using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// The playthrough's progress: route (0 none, 1 law, 2 chaos, 3 true), the law and chaos
	/// parameters, the clear count, the difficulty and its Berserker level (difficulty2), the game
	/// mode (1 practice) and the chapter.
	/// The battle's: the battle to fight (battleData, selecter: set up by the selector), the turn
	/// and the time of week, the rounds (battleRound) and the rounds left (battleCount), the
	/// battles this turn (countBattle), the results so far (missionBattleDatas: enemy divisions
	/// wiped out, wins, losses; resultBattle: enemy division and result code pairs) and the final
	/// results row's codes (finalViewList).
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

		public BattleData battleData = new BattleData();
		public bool selecter;
		public float turn = 1;
		public WeekTime weekTime = new WeekTime();
		public int battleRound;
		public int battleCount;
		public int countBattle;
		public bool atheist;
		public bool eventBattle;
		public List<int> missionBattleDatas = new List<int> { 0, 0, 0 };
		public List<int> resultBattle = new List<int>();
		public List<string> finalViewList = new List<string>();

		public string GetTimeS { get { return DataSetDef.STR_TIME[ weekTime.Day ? 0 : 1 ]; } }
		public string GetWeekS { get { return DataSetDef.STR_WEEK[ weekTime.week ]; } }
		public void DecBattleCount() { battleCount--; }
		public void IncCountBattle() { countBattle++; }
	}

	/// <summary>
	/// A battle: the divisions of each side (indices into the save's divisions, -1 empty; player
	/// [-1]: none prepared), who attacks (0 the player), the battlefield (LDGeographDataSet index),
	/// the result code, main battle (true) or encounter, and the base fought over. player and enemy
	/// hand out copies: a battle's edits leave the prepared lists as they are.
	/// </summary>
	[Serializable]
	public class BattleData
	{
		[UnityEngine.SerializeField] List<int> players = new List<int> { DataSetDef.NONINDEX };
		[UnityEngine.SerializeField] List<int> enemys = new List<int> { DataSetDef.NONINDEX };
		public List<int> player { get { return new List<int>( players ); } set { players = value; } }
		public List<int> enemy { get { return new List<int>( enemys ); } set { enemys = value; } }
		public int attacker;
		public int battleField;
		public int result;
		public bool mode;
		public string baseName = "";
	}

	/// <summary>Day or night, and the week's element (STR_WEEK).</summary>
	[Serializable]
	public class WeekTime
	{
		public bool Day = true;
		public int week;

		/// <summary>ENH_WEEK per divine element of the week, DEG_WEEK per one opposed to it (火/水, 風/土, 光/闇).</summary>
		public int GetWeekCoef( List<int> divine )
		{
			int ret = 0;
			foreach ( var d in divine ) {
				if ( d == week ) ret += DataSetDef.ENH_WEEK;
				else if ( d > DataSetDef.NON_DIVINE && ( d ^ 1 ) == week ) ret += DataSetDef.DEG_WEEK;
			}
			return ret;
		}
	}
}
