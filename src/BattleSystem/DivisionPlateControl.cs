using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DataSet;

namespace BattleSystem {
	/// <summary>A division's name plate over its units: the division's name and its tactic.</summary>
	public class DivisionPlateControl : MonoBehaviour {
		public TextMeshProUGUI diviname;
		public TextMeshProUGUI skillname;
		DivisionData division;
		BattleCalc calc;

		public void SetDiviData(DivisionData dd, BattleCalc bc) {
			division = dd;
			calc = bc;
		}

		/// <summary>names: the division's name and the tactic's label (null for none).</summary>
		public void SetName(List<string> names) {
			diviname.text = names[0];
			skillname.text = names[1] ?? "";
		}

		public void DelSkill() {
			skillname.text = "";
		}

		public void SetSize() {
			skillname.fontSize = 16;
		}

		/// <summary>Clears the division's tactic, or opens the tactic selection if it has none.</summary>
		public void DivisionPlateDelete() {
			if( calc.TacticsSkillClear(division) ) {
				DelSkill();
			} else {
				calc.HANDL.OpenTactical(calc.GetDivisionLocation(division));
			}
		}
	}
}
