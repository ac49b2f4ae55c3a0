using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// A battlefield of the master (Resources/MasterData/Battlefields), indexed by
	/// battleData.battleField. image: the backdrop and the weathers it may have, ';'-separated.
	/// wall is the field's own fortification.
	/// </summary>
	[Serializable]
	public class GeographDataSet {
		public string name = DataSetDef.NULL;
		public List<string> image = DataSetDef.SetInitialize(DataSetDef.GEOGRAPHDATASET_IMAGE, DataSetDef.NULL);
		public int wall;

		/// <summary>
		/// The defender's wall when the player attacks: the field's wall for each difficulty step,
		/// plus 50 per difficulty2 as BattleCalc gives when the AI attacks.
		/// </summary>
		public int GetWallEnemy(int difficulty, int difficulty2) {
			return wall * (difficulty + 1) + difficulty2 * 50;
		}
		/// <summary>
		/// The player's wall when defending here: the field's wall plus the army's military add.
		/// </summary>
		public int GetWallPlayer(int add) {
			return wall + add;
		}
	}

	public class LDGeographDataSet : List<GeographDataSet> {
		static LDGeographDataSet instance;
		public static LDGeographDataSet Instance { get { return instance ?? (instance = LDLoader.Load<LDGeographDataSet, GeographDataSet>("MasterData/Battlefields")); } }
	}
}
