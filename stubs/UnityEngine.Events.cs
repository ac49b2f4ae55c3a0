// Stand-in for Unity's events (UnityEngine.Events): UnityEvent keeps the listeners added to it and
// calls them in order on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		internal readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
	}
}
