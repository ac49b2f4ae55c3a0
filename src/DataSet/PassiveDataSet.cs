using System;
using System.Collections.Generic;
using SkillConfig;

namespace DataSet {
	/// <summary>
	/// One skill of the passive master (Resources/MasterData/Passives), ailments included. type is
	/// ENUM_PASSIVEDATASET_TYPE; power and value are the skill's defaults.
	/// </summary>
	[Serializable]
	public class PassiveDataSet {
		public string id = DataSetDef.NULL;
		public string name = DataSetDef.NULL;
		public int type;
		public SkillBase.SkillType skillType;
		public SkillBase.SkillTiming timing;
		public SkillBase.SkillHierarchy hierarchy;
		public int power;
		public int value;
	}

	public class LDPassiveDataSet : List<PassiveDataSet> {
		static LDPassiveDataSet instance;
		public static LDPassiveDataSet Instance { get { return instance ?? (instance = LDLoader.Load<LDPassiveDataSet, PassiveDataSet>("MasterData/Passives")); } }
	}
}
