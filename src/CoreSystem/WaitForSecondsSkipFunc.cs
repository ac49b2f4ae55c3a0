using System;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// Keeps waiting while func holds, for at most seconds; -1 waits without a time limit.
	/// </summary>
	public class WaitForSecondsSkipFunc : CustomYieldInstruction {
		readonly float until;
		readonly Func<bool> func;

		public WaitForSecondsSkipFunc(float seconds, Func<bool> func) {
			until = seconds < 0 ? float.PositiveInfinity : Time.time + seconds;
			this.func = func;
		}

		public override bool keepWaiting => func() && Time.time < until;
	}
}
