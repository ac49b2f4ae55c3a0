using System;
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// The confirm dialogs. Each queued dialog waits for the player's answer (Answer: true for Yes,
	/// false for No), which goes to its callback; the next one then waits.
	/// </summary>
	public class DialogControl {
		public enum Mode { YesNo }

		class Dialog {
			public string title;
			public Action<bool> callback;
		}
		static readonly Queue<Dialog> dialogs = new Queue<Dialog>();

		public static void QueueDialog(string title, string message, Action<bool> callback, Mode mode) {
			Debug.Log($"[dialog] {title} {message.Replace("\n", "")} ({mode})");
			dialogs.Enqueue(new Dialog { title = title, callback = callback });
		}

		/// <summary>
		/// The player presses Yes (true) or No (false) on the first waiting dialog; false if none waits.
		/// </summary>
		public static bool Answer(bool yes) {
			if (dialogs.Count == 0) return false;
			Dialog d = dialogs.Dequeue();
			Debug.Log($"[dialog] {d.title} -> {(yes ? "Yes" : "No")}");
			d.callback?.Invoke(yes);
			return true;
		}
	}
}
