using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet {
	/// <summary>One side's field in a battle: its wall and its barrier.</summary>
	[Serializable]
	public partial class DivisionDataField {
		public int wall;
		public int barrier;

		/// <summary>The side's field skills: D002 (wall) and D003 (barrier) of its standing units add up.</summary>
		public void ExecSkillD(List<DivisionData> side) {
			var units = side.Where(a => a.ENABLE).SelectMany(a => a.GetAliveUnitData()).ToList();
			wall += units.Sum(a => a.skills.skills.GetSkillIdPowerValue("D002")[0]);
			barrier += units.Sum(a => a.skills.skills.GetSkillIdPowerValue("D003")[0]);
		}
	}
}
