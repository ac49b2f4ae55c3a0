using UnityEngine;

namespace BattleSystem {
	/// <summary>The final results: one row per battle of gameData.finalViewList, filled when the screen starts.</summary>
	public class FinalResultControl : MonoBehaviour {
		public GameObject rowPrefab;
		public Transform rows;

		void Start() {
			foreach( var tag in UserDataSet.Save.gameData.finalViewList ) {
				var row = Instantiate(rowPrefab, rows);
				row.SetActive(true);
				row.GetComponent<VsDivisionDataControl>().Init(this, (FinalResultBattleCode)TagCode.Decode(tag));
			}
		}
	}
}
