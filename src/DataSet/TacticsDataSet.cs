using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// One tactic of the master (Resources/MasterData/Tactics). timing is ENUM_TACTICALDATA_TIMING;
	/// display and sound hold the defender's and the attacker's entry (ENUM_TACTICSDATASET_DISPLAY);
	/// type marks a tactic whose cut-in is of the second kind.
	/// </summary>
	[Serializable]
	public class TacticsDataSet {
		public string id = DataSetDef.NULL;
		public int index = DataSetDef.NONINDEX;
		public string name = DataSetDef.NULL;
		public int USELEVEL;
		public int cost;
		public int timing;
		public bool type;
		public string image = DataSetDef.NULL;
		public string voice = DataSetDef.NULL;
		public string text = DataSetDef.NULL;
		public List<string> display = DataSetDef.SetInitialize(DataSetDef.TACTICSDATASET_DISPLAYSOUND, DataSetDef.NULL);
		public List<string> sound = DataSetDef.SetInitialize(DataSetDef.TACTICSDATASET_DISPLAYSOUND, DataSetDef.NULL);
		public List<TacticsEffectSet> effect = new List<TacticsEffectSet>();
	}

	/// <summary>
	/// One effect of a tactic: id TCSnnn (6 characters, read by position), the ailment or label
	/// name, the target (STR_EFFECT_TARGET), the element (STR_EFFECT_ATTRIBUTE) and the power.
	/// </summary>
	[Serializable]
	public class TacticsEffectSet {
		public string id = DataSetDef.NULL;
		public string name = DataSetDef.NULL;
		public string target = DataSetDef.NULL;
		public string attribute = DataSetDef.NULL;
		public int power;
	}

	public class LDTacticsDataSet : List<TacticsDataSet> {
		static LDTacticsDataSet instance;
		public static LDTacticsDataSet Instance { get { return instance ?? (instance = LDLoader.Load<LDTacticsDataSet, TacticsDataSet>("MasterData/Tactics")); } }
	}
}
