// Stand-in for the Unity engine's runtime (UnityEngine): objects, components and behaviours,
// the scene hierarchy, Instantiate/Destroy, coroutines on one simulated clock, Time, Random,
// Mathf, vectors, colours and Debug. Not the engine: plain code that runs the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum)] public class HideInInspector : Attribute { }

	public class Object
	{
		string name_;
		public virtual string name { get => name_; set => name_ = value; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) { c.destroyed = true; c.gameObject?.components.Remove(c); Engine.Forget(c); }
			else obj.destroyed = true;
		}

		/// <summary>Copies the object with its children and components; references inside the copy
		/// to parts of the original point at the copies, as in the engine.</summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject src = original is GameObject g ? g : (original as Component).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = src.CloneTree(map);
			foreach (var pair in map.ToList())
				if (pair.Value is Component c) Engine.Remap(c, map);
			copy.transform.SetParent(parent);
			foreach (var pair in map)
				if (pair.Value is Component c) Engine.Added(c);
			return original is GameObject ? (T)(object)copy : (T)map[original];
		}

		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		internal static readonly List<GameObject> all = new List<GameObject>();

		/// <summary>The first active object of that name in the scene, or null.</summary>
		public static GameObject Find(string name)
		{
			all.RemoveAll(g => g.destroyed);
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public GameObject(string name)
		{
			all.Add(this);
			this.name = name;
			// Every object gets a RectTransform here, even one made in code, whereas Unity gives
			// such an object a plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Deactivating sends no OnDisable, and reactivating a behaviour that has already
			// awoken sends no second OnEnable, unlike Unity.
			if (value) foreach (var c in GetComponentsInChildren<MonoBehaviour>()) Engine.Awaken(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Components on inactive children are included too, unlike Unity's
		/// GetComponentsInChildren, which skips inactive objects by default.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(components.OfType<T>());
			foreach (Transform child in transform) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
			destroyed = true;
			transform.SetParent(null);
			foreach (var c in components) { c.destroyed = true; Engine.Forget(c); }
		}

		internal GameObject CloneTree(Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { active = active };
			copy.components.Clear();
			map[this] = copy;
			foreach (var c in components)
			{
				var cc = c.CloneShallow();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
				if (c == transform) { copy.transform = (Transform)cc; copy.transform.children = new List<Transform>(); copy.transform.parent_ = null; }
			}
			foreach (var child in transform.children)
				child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		internal Component CloneShallow() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so setting it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			routines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parent_; set => SetParent(value); }
		public int childCount => children.Count;
		public Vector3 position
		{
			// The world position only sums the parents' local positions and ignores their scale
			// and rotation, unlike Unity.
			get => parent_ == null ? localPosition : parent_.position + localPosition;
			set => localPosition = parent_ == null ? value : value - parent_.position;
		}
		/// <summary>
		/// The local position is kept as it is, unlike Unity's SetParent, which keeps the world
		/// position by default.
		/// </summary>
		public void SetParent(Transform p)
		{
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
		}
		public Transform GetChild(int index) => children[index];
		public void SetSiblingIndex(int index)
		{
			if (parent_ == null) return;
			parent_.children.Remove(this);
			parent_.children.Insert(Math.Clamp(index, 0, parent_.children.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}

	public class YieldInstruction
	{
		/// <summary>True while a coroutine that yielded this must wait (tweens' WaitForCompletion).</summary>
		protected internal virtual bool KeepWaiting => false;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}

	/// <summary>A running coroutine: a stack of nested enumerators stepped once a frame.</summary>
	public class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float resumeAt = -1;
		Coroutine waitFor;
		YieldInstruction waitYield;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal void Step()
		{
			if (done) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			if (resumeAt >= 0) { if (Time.time < resumeAt) return; resumeAt = -1; }
			if (waitFor != null) { if (!waitFor.done) return; waitFor = null; }
			if (waitYield != null) { if (waitYield.KeepWaiting) return; waitYield = null; }
			while (stack.Count > 0 && !done)
			{
				var top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				switch (top.Current)
				{
					case null: return;
					case WaitForSeconds w: resumeAt = Time.time + w.seconds; return;
					case Coroutine c: waitFor = c; if (!c.done) return; waitFor = null; break;
					case IEnumerator e: stack.Push(e); break;
					case YieldInstruction yi: waitYield = yi; if (yi.KeepWaiting) return; waitYield = null; break;
					default: return;
				}
			}
			done = true;
		}
	}

	/// <summary>The player loop: runs frames over the live behaviours on a fixed time step.</summary>
	public static class Engine
	{
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Called once a frame after the behaviours' Update and coroutines (tweens hook in here).</summary>
		public static event Action LateFrame;

		/// <summary>Forgets every object and behaviour and restarts the clock (a new scene).</summary>
		public static void Reset()
		{
			behaviours.Clear();
			GameObject.all.Clear();
			LateFrame = null;
			Time.frameCount = 0;
			Time.time = 0;
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && !behaviours.Contains(mb)) { behaviours.Add(mb); Awaken(mb); }
		}
		internal static void Forget(Component c) { if (c is MonoBehaviour mb) behaviours.Remove(mb); }

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled) Send(mb, "OnEnable");
		}

		/// <summary>Points a copied component's references to the original's parts at their copies.</summary>
		internal static void Remap(Component c, Dictionary<object, object> map)
		{
			if (c is MonoBehaviour mb) { mb.awoken = false; mb.started = false; SetField(mb, "routines", new List<Coroutine>()); }
			for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					var v = f.GetValue(c);
					if (v is Object o) { if (map.TryGetValue(o, out var m)) f.SetValue(c, m); }
					else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var mi) ? mi : item);
						f.SetValue(c, copy);
					}
					else if (v is Array arr)
					{
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object io && map.TryGetValue(io, out var mi)) copy.SetValue(mi, i);
						f.SetValue(c, copy);
					}
				}
		}

		static void SetField(object o, string n, object v) =>
			typeof(MonoBehaviour).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(o, v);

		static void Send(MonoBehaviour mb, string message)
		{
			var key = (mb.GetType(), message);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = mb.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m == null) return;
			var r = m.Invoke(mb, null);
			if (r is IEnumerator e) mb.StartCoroutine(e);
		}

		/// <summary>Runs one frame: Start for new behaviours, Update, then the coroutines.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			var live = behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList();
			foreach (var b in live) Awaken(b);
			foreach (var b in live) if (b.enabled && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
			// Only Awake, OnEnable, Start and Update are ever sent; LateUpdate, FixedUpdate and
			// OnDestroy never reach the scripts here, unlike Unity.
			foreach (var b in live) if (b.enabled && b.started && !b.destroyed) Send(b, "Update");
			foreach (var b in behaviours.ToList())
			{
				foreach (var co in b.routines.ToList()) co.Step();
				b.routines.RemoveAll(co => co.done);
			}
			LateFrame?.Invoke();
		}

		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(); }

		/// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
			return condition();
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step that code may assign to, unlike Unity's read-only deltaTime, which follows
		/// real frame time.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Real time follows the simulated clock here, so WaitForSecondsRealtime waits in frames
		/// exactly as WaitForSeconds does.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>Int form: the maximum is exclusive (a max not above min returns min).</summary>
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		/// <summary>Float form: both ends inclusive.</summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
	}

	public static class Mathf
	{
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class ColorUtility
	{
		/// <summary>Reads "#RGB", "#RRGGBB" or "#RRGGBBAA".</summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = Color.white;
			// Colour names such as "red" and the four-digit "#RGBA" form are rejected here, though
			// Unity accepts both.
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
			var hex = htmlString.Substring(1);
			if (hex.Length == 3) hex = string.Concat(hex.Select(ch => new string(ch, 2)));
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, null, out _)) return false;
			float P(int i) => Convert.ToInt32(hex.Substring(i, 2), 16) / 255f;
			color = new Color(P(0), P(2), P(4), hex.Length == 8 ? P(6) : 1f);
			return true;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
	}
}
