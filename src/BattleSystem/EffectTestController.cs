using UnityEngine;

namespace BattleSystem {
	/// <summary>The effect test's settings, played by the battle's エフェクトテスト state.</summary>
	public class EffectTestController : MonoBehaviour {
		public int range = 1;
		public bool protection;
		public int display;
		public string[] particleFiles = { "", "" };
		public string[] soundFiles = { "", "" };
	}
}
