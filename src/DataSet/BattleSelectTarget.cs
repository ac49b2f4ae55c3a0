using System.Collections.Generic;

namespace DataSet {
	/// <summary>
	/// A target picked by DivisionData.SetSelectTarget: a division of the chooser's own side
	/// (friend) or of the opposite side, by its place in that side's list, and the unit slots hit.
	/// </summary>
	public class BattleSelectTarget {
		public bool friend;
		public int division;
		public List<int> units = new List<int>();
		public bool flgJ007;
		public bool flgJ031;

		/// <summary>The units hit, from own (friend) or opp, and their division.</summary>
		public List<UnitData> GetTargetUnitData(List<DivisionData> own, List<DivisionData> opp, out DivisionData div) {
			div = (friend ? own : opp)[division];
			var d = div;
			return units.ConvertAll(u => d.unit[u]);
		}

		/// <summary>Adds the target's division and units to the lists; side is the chooser's (0 player).</summary>
		public void SetToBattleSelectTarget(int side, List<DivisionData> players, List<DivisionData> enemys, ref List<DivisionData> dvTargets, ref List<UnitData> uTargets, bool clear) {
			if (clear) { dvTargets.Clear(); uTargets.Clear(); }
			var own = side == 0 ? players : enemys;
			uTargets.AddRange(GetTargetUnitData(own, side == 0 ? enemys : players, out DivisionData div));
			dvTargets.Add(div);
		}
	}
}
