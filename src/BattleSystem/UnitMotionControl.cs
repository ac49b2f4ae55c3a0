using UnityEngine;

namespace BattleSystem {
	/// <summary>
	/// A unit's sprite on the field: its battle division D and place U, the motion it plays
	/// ("idle", "attack", "Hit", "protect", "death", ...), and recoveryEvent while a recovery is
	/// still to be shown on its status.
	/// </summary>
	public class UnitMotionControl : MonoBehaviour {
		public int D;
		public int U;
		public SpriteRenderer sprite;
		[HideInInspector] public bool recoveryEvent;
		[HideInInspector] public string motion = "idle";
		[HideInInspector] public Material material;

		public void SetMaterial(Material m) {
			material = m;
		}

		public void Play(string m) {
			motion = m;
		}
	}
}
