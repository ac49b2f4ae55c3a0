using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using CoreSystem;

namespace BattleSystem {
	/// <summary>
	/// The tactics effects panel: each side's running tactic effects (攻防速知治愚 and tribe marks
	/// with their values), and a tactic's own display and sound when one fires.
	/// </summary>
	public class TacticsEffectControl : MonoBehaviour {
		public List<TextMeshProUGUI> effects;

		public void SetEffects(TacticsEffectCode code) {
			for( int i = 0 ; i < effects.Count && i < code.panel.Count ; i++ ) {
				effects[i].text = string.Join(" ", code.panel[i].Where(a => a.Value != 0).Select(a => a.Key + a.Value));
			}
			if( code.show ) {
				foreach( var s in code.sound ) { if( !s.IsEmpty() ) { CoreSystem.SoundManager.SoundManager5.Instance.PlaySound("", "effectaudio/" + s); } }
				foreach( var d in code.display ) { if( !d.IsEmpty() ) { Debug.Log("戦術エフェクト：" + d); } }
			}
		}

		/// <summary>Back to its place on the status screen.</summary>
		public void SetPosition() {
			GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		}
	}
}
