using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace BattleSystem {
	/// <summary>
	/// The battle's command menu. A button sets commandMode (OnCommand with the mode's number), which
	/// BattleControl polls while it waits for a command and then resets to NULL. MENUs are the menu
	/// buttons: 0 戦闘開始, 1 撤退, 2 戦術, 3 自動, 4 勝利Skip.
	/// </summary>
	public class BattleUiHandler : MonoBehaviour {
		public enum CommandMode { NULL, 勝利Skip, 撤退, 戦闘開始 }

		[SerializeField] BattleView view;
		[SerializeField] BattleCalc calc;
		[SerializeField] TacticalInterfaceControl tactical;

		public List<GameObject> MENUs;
		[HideInInspector] public CommandMode commandMode = CommandMode.NULL;

		public void OnCommand(int mode) {
			commandMode = (CommandMode)mode;
		}

		/// <summary>Auto battle: from the next round on, command input is skipped.</summary>
		public void OnAuto() {
			view.isAuto = true;
			commandMode = CommandMode.戦闘開始;
		}

		public void ButtonsFullSwitch(bool sw) {
			foreach( var m in MENUs ) {
				var b = m.GetComponent<Button>();
				if( !b.IsNull() ) { b.interactable = sw; }
			}
		}

		/// <summary>Opens the tactics choice for the player's division at local place d.</summary>
		public void OpenTactical(int d) {
			Debug.Log( "戦術選択：師団" + d + " " + calc.BTL_Player[d].unique );
			tactical.Open( d );
		}
	}
}
