using System.Collections;
using DataSet;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// A modal window's behaviour (the battle, the stance window, ...). CoreModalControl opens it
	/// (OnPreOpen, then OnOpen) when it is made the active modal and closes it (OnClose) when it is
	/// given back; the host's input goes to it only while its input is unlocked. _userData is the
	/// save in play.
	/// </summary>
	public class ControlBase : MonoBehaviour {
		protected SaveData _userData { get { return UserDataSet.Save; } }

		public bool IsShow { get; set; }
		/// <summary>True while the window takes input.</summary>
		public bool IsInput { get; private set; }

		public virtual IEnumerator OnOpen() { IsShow = true; OnUnlockInput(); yield break; }
		public virtual IEnumerator OnClose() { IsShow = false; yield break; }
		public virtual void OnPreOpen(GameObject robj) { OnlockInput(); }
		public virtual void OnKeyUpdate() { }
		public virtual void OnRightClick() { }
		public virtual void OnClick() { }
		public virtual void SetControlComponents() { }
		public virtual void ResetControlComponents() { }

		public void OnUnlockInput() { IsInput = true; }
		public void OnlockInput() { IsInput = false; }
		/// <summary>The first unlock after the window has opened.</summary>
		public void OnUnlockInputFirst() { OnUnlockInput(); }
	}
}
