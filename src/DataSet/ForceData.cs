using System;
using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// The army's resources (STR_FORCEDATA_BUDGET order: 食料, 魔力, 資材, 資金, 医学, 軍事) and
	/// this turn's results (STR_FORCEDATA_RESULTNOW: 勝利数, 敗北数, 撃破数, 死亡数, スコア).
	/// </summary>
	[Serializable]
	public class ForceData {
		public List<ResourceData> resource = DataSetDef.SetInitialize<ResourceData>(DataSetDef.FORCEDATA_RESOURCE);
		public List<int> resultNow = DataSetDef.SetInitialize(DataSetDef.FORCEDATA_RESULTNOW, 0);
	}

	/// <summary>A resource's stock and its gain per turn.</summary>
	[Serializable]
	public class ResourceData {
		public int now;
		public int add;
	}
}
