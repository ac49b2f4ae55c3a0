using System.Collections;
using UnityEngine;

namespace BattleSystem {
	/// <summary>A row's pair of divisions, player and enemy (null when a side has fewer).</summary>
	public class VsDivisionPrefabControl : MonoBehaviour {
		public GameObject player;
		public GameObject enemy;

		public IEnumerator Init(FinalResultBattleCode.Divisions p, FinalResultBattleCode.Divisions e) {
			player.SetActive(p != null);
			enemy.SetActive(e != null);
			yield break;
		}
	}
}
