using System;

namespace DataSet {
	/// <summary>
	/// A division's tactic: the master id and index, its name, timing (ENUM_TACTICALDATA_TIMING),
	/// the user's place in the division, and whether it stays after use.
	/// </summary>
	[Serializable]
	public class TacticalData {
		public string id = DataSetDef.NULL;
		public int index = DataSetDef.NONINDEX;
		public string name = DataSetDef.NULL;
		public int timing;
		public int user = DataSetDef.NON_TACTICALDATA_USER;
		public bool permanency;
	}
}
