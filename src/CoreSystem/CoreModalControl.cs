using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// The modal windows (the battle, the stance window, ...): the one made active last takes the
	/// input; RestorModal gives it back to the one before. A modal with a ControlBase is opened
	/// (OnPreOpen with the modal it comes over, then OnOpen) and closed (OnClose) with it, and the
	/// one given back is opened again. Click/RightClick pass the host's input to the
	/// active modal while its input is unlocked.
	/// </summary>
	public class CoreModalControl {
		static CoreModalControl instance;
		public static CoreModalControl Instance => instance ?? (instance = new CoreModalControl());

		readonly List<GameObject> modals = new List<GameObject>();

		/// <summary>The active modal, null if none.</summary>
		public GameObject activeGameObject {
			get {
				modals.RemoveAll(m => m.IsNull());
				return modals.Count > 0 ? modals[modals.Count - 1] : null;
			}
		}

		public void ActiveModal(GameObject obj) {
			GameObject back = activeGameObject;
			modals.Remove(obj);
			modals.Add(obj);
			ControlBase cb = obj.GetComponent<ControlBase>();
			if (cb.IsNull()) return;
			cb.OnPreOpen(back);
			cb.StartCoroutine(cb.OnOpen());
		}

		public void RestorModal() {
			if (modals.Count == 0) return;
			ControlBase cb = modals[modals.Count - 1].GetComponent<ControlBase>();
			modals.RemoveAt(modals.Count - 1);
			if (!cb.IsNull()) cb.StartCoroutine(cb.OnClose());
			ControlBase back = activeGameObject?.GetComponent<ControlBase>();
			if (!back.IsNull()) back.StartCoroutine(back.OnOpen());
		}

		ControlBase Input => activeGameObject?.GetComponent<ControlBase>() is ControlBase cb && cb.IsInput ? cb : null;
		public void Click() { Input?.OnClick(); }
		public void RightClick() { Input?.OnRightClick(); }
	}

	/// <summary>Marks a modal whose start is delayed (BattleControl); nothing reads it yet.</summary>
	public interface IModalStartDelay {
	}
}
