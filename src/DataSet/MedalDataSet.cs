/*
 * Defines medal master rows, and a medal table that is loaded from Resources on first use and
 * cached after that.
 */
using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>A medal of the master (Resources/MasterData/Medals); category: MEDALDATA_CATEGORY.</summary>
	[Serializable]
	public class MedalDataSet {
		public string id = DataSetDef.NULL;
		public string name = DataSetDef.NULL;
		public int category = DataSetDef.NON_MEDALDATA_CATEGORY;
	}

	public class LDMedalDataSet : List<MedalDataSet> {
		static LDMedalDataSet instance;
		/// <summary>
		/// Later reads return the cached list, and nothing reloads it.
		/// </summary>
		public static LDMedalDataSet Instance { get { return instance ?? (instance = LDLoader.Load<LDMedalDataSet, MedalDataSet>("MasterData/Medals")); } }
	}
}
