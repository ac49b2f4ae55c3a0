using System.Linq;
using TMPro;
using UnityEngine;
using CoreSystem;

namespace BattleSystem {
	/// <summary>
	/// The win/lose banner (viewResult) and the result screen, which stays shown (IsShow) until the
	/// player closes it; the battle leaves the scene only then.
	/// </summary>
	public class ResultControl : MonoBehaviour {
		public GameObject window;
		public TextMeshProUGUI banner;
		public TextMeshProUGUI resultText;

		public bool IsShow { get; private set; }

		public void ViewResult(int result) {
			banner.text = DataSetDef.STR_RESULT[result - DataSetDef.MIN_RESULT];
			Debug.Log("勝敗：" + banner.text);
		}

		public void Open(ResultCode code) {
			resultText.text = DataSetDef.STR_RESULT[UserDataSet.Save.gameData.battleData.result - DataSetDef.MIN_RESULT];
			foreach( var id in code.equip.Concat(code.material) ) {
				resultText.text += "\n" + (UserDataSet.Save.itemData.Find(a => a.id == id)?.name ?? id);
			}
			window.SetActive(true);
			IsShow = true;
			Debug.Log("戦闘結果：" + resultText.text);
		}

		public void Close() {
			window.SetActive(false);
			IsShow = false;
		}
	}
}
