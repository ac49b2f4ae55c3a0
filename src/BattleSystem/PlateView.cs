using TMPro;
using UnityEngine;

namespace BattleSystem {
	/// <summary>A skill plate rising on the field panel: the skill id's name.</summary>
	public class PlateView : MonoBehaviour {
		public TextMeshProUGUI text;

		public void SetPlate(string id) {
			var passive = UserDataSet.passiveDataSet.Find(a => a.id == id);
			text.text = passive == null ? id : passive.name;
		}
	}
}
