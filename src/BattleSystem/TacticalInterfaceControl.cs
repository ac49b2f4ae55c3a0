using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using CoreSystem;
using DataSet;

namespace BattleSystem {
	/// <summary>
	/// The tactics choice of a player division (BattleUiHandler.OpenTactical), a modal window: one
	/// choice per tactic its standing units know (the first unit knowing it uses it). A choice
	/// becomes the division's tactic and shows on its plates; a right click closes it unchosen.
	/// </summary>
	public class TacticalInterfaceControl : ControlBase {
		[SerializeField] BattleCalc calc;
		[SerializeField] MainPanelControl main;
		public GameObject window;
		public List<GameObject> choices;
		public List<TextMeshProUGUI> labels;

		int location;
		DivisionData division;
		List<TacticalData> list = new List<TacticalData>();

		public void Open(int d) {
			location = d;
			division = calc.BTL_Player[d];
			list = new List<TacticalData>();
			foreach( var ud in division.GetAliveUnitData().OrderBy(a => a.location) ) {
				foreach( var t in UserDataSet.tacticsDataSet.Where(a => ud.unitDatas.tactics.Contains(a.id) && !list.Exists(b => b.id == a.id)) ) {
					list.Add(new TacticalData { id = t.id, index = t.index, name = t.name, timing = t.timing, user = ud.location });
				}
			}
			for( int i = 0 ; i < choices.Count ; i++ ) {
				choices[i].SetActive(i < list.Count);
				labels[i].text = i < list.Count ? Label(list[i]) : "";
			}
			window.SetActive(true);
			CoreModalControl.Instance.ActiveModal(gameObject);
		}

		static string Label(TacticalData t) {
			return string.Format("Lv.{0} {1}", UserDataSet.tacticsDataSet.Find(a => a.id == t.id).USELEVEL, t.name);
		}

		/// <summary>The i-th choice becomes the division's tactic.</summary>
		public void Select(int i) {
			division.tactics = list[i];
			calc.InitTactics();
			Debug.Log("戦術設定：" + division.unique + " " + Label(list[i]));
			main.UpdataDivisionPanel(location, division.unique, Label(list[i]));
			main.UpdateDiviStatus(location, Label(list[i]));
			Close();
		}

		public void Close() {
			window.SetActive(false);
			CoreModalControl.Instance.RestorModal();
		}

		public override void OnRightClick() {
			Close();
		}
	}
}
