using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// The modal windows (the battle, the stance window, ...): the one made active last takes the
	/// input; RestorModal gives it back to the one before.
	/// </summary>
	public class CoreModalControl {
		static CoreModalControl instance;
		public static CoreModalControl Instance => instance ?? (instance = new CoreModalControl());

		readonly List<GameObject> modals = new List<GameObject>();

		/// <summary>The active modal, null if none.</summary>
		public GameObject avtiveGameObject {
			get {
				modals.RemoveAll(m => m.IsNull());
				return modals.Count > 0 ? modals[modals.Count - 1] : null;
			}
		}

		public void ActiveModal(GameObject obj) {
			modals.Remove(obj);
			modals.Add(obj);
		}

		public void RestorModal() {
			if (modals.Count > 0) modals.RemoveAt(modals.Count - 1);
		}
	}

	/// <summary>Marks a modal whose start is delayed (BattleControl); nothing reads it yet.</summary>
	public interface IModalStartDelay {
	}
}
