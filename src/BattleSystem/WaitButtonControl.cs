using UnityEngine;

namespace BattleSystem {
	/// <summary>The click-to-advance marker of the battle screen.</summary>
	public class WaitButtonControl : MonoBehaviour {
	}
}
