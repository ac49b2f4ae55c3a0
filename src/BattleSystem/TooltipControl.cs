using TMPro;
using UnityEngine;

namespace BattleSystem {
	/// <summary>The tooltip of a unit's status, shown at the pointer.</summary>
	public class TooltipControl : MonoBehaviour {
		public TextMeshProUGUI text;

		public void SetPosition(Vector3 pos) {
			GetComponent<RectTransform>().position = pos;
		}
	}
}
