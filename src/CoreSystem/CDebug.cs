using UnityEngine;

namespace CoreSystem {
	public static class CDebug {
		/// <summary>Logs a state the program should never reach.</summary>
		public static void SysError(string message) {
			Debug.LogError(message);
		}
	}
}
