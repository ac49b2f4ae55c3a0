/*
 * Fills one unit's card texts in Init, which does not show the card; Show and Hide switch the card
 * and isView together.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DataSet;

namespace BattleSystem {
	/// <summary>The information card of the unit under the pointer.</summary>
	public class UnitInformationCardControl : MonoBehaviour {
		public GameObject card;
		public TextMeshProUGUI unique;
		public TextMeshProUGUI status;
		/// <summary>
		/// Kept in step only by Show and Hide, not by setting card directly.
		/// </summary>
		[HideInInspector] public bool isView;

		public void Init(UnitData ud) {
			unique.text = $"Lv.{ud.LEVEL} {ud.unique}";
			status.text = $"HP:{ud.HP}/{ud.MAXHPBATTLE} 攻:{ud.POW} 防:{ud.DEF} 速:{ud.SPD} 知:{ud.WIS}";
		}

		public void Show() {
			card.SetActive(true);
			isView = true;
		}

		public void Hide() {
			card.SetActive(false);
			isView = false;
		}
	}
}
