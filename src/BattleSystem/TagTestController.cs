using TMPro;
using UnityEngine;

namespace BattleSystem {
	/// <summary>The tag test panel: the initiative view and the action tag test buttons.</summary>
	public class TagTestController : MonoBehaviour {
		[SerializeField] BattleControl ctrl;
		/// <summary>Shows the initiative list after each unit's action.</summary>
		public bool initiative;
		public TextMeshProUGUI initiativeView;

		public void OnActionTagTest(int mode) {
			ctrl.ActionTagTest(mode);
		}
	}
}
