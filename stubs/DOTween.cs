// Stand-in for DOTween (DG.Tweening, with its UI and TextMeshPro shortcuts): a tween moves a value
// from where it is to its end over its duration on the simulated clock, eased, then fires
// OnComplete; delays, relative ends, loops (Restart/Yoyo, -1 forever) and sequences in order.
// All live tweens advance once a frame after the behaviours (UnityEngine.Engine.LateFrame).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// This stub has only six of DOTween's ease types, and Eased in TweenerCore works out each one
	/// with its own formula.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutSine, OutExpo, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal float duration, delay, elapsed;
		internal int loops = 1, createdFrame = Time.frameCount;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, begun, complete, killed;
		internal TweenCallback onComplete;
		internal Object target;

		internal float Length => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

		/// <summary>Puts the tween at the given time from its creation; true when this completes it
		/// (OnComplete, and the parts' callbacks of a sequence, fire only with callbacks).</summary>
		internal bool Goto(float time, bool callbacks)
		{
			if (complete) return false;
			elapsed = time;
			float t = time - delay;
			if (t < 0) return false;
			if (!begun) { begun = true; Begin(); }
			bool done = loops >= 0 && t >= duration * loops - 1e-4f;
			int loop = done ? loops - 1 : duration > 0 ? (int)(t / duration) : 0;
			float local = done ? duration : t - loop * duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
			Apply(local, callbacks);
			if (!done) return false;
			complete = true;
			if (callbacks) onComplete?.Invoke();
			return true;
		}

		protected virtual void Begin() { }
		protected abstract void Apply(float local, bool callbacks);
	}

	public abstract class Tweener : Tween { }

	sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T from, to;

		internal TweenerCore(Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.target = target; this.getter = getter; this.setter = setter; to = endValue; this.duration = duration; this.lerp = lerp; this.add = add;
			DOTween.Add(this);
		}

		protected override void Begin()
		{
			from = getter();
			if (relative) to = add(from, to);
		}

		protected override void Apply(float local, bool callbacks) => setter(lerp(from, to, Eased(ease, duration > 0 ? local / duration : 1f)));

		static float Eased(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.OutQuad: return t * (2 - t);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return t;
			}
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<(Tween tween, float at)> parts = new List<(Tween, float)>();

		internal Sequence() { DOTween.Add(this); }

		protected override void Apply(float local, bool callbacks)
		{
			foreach (var (tween, at) in parts)
				if (local >= at) tween.Goto(local - at, callbacks);
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> live = new List<Tween>();
		static int lastFrame;

		internal static void Add(Tween t)
		{
			// Update runs every frame while subscribed; a gap means Engine.Reset() (a new scene) dropped
			// the subscription, and the old scene's tweens go with it.
			if (Time.frameCount < lastFrame || Time.frameCount > lastFrame + 1) live.Clear();
			lastFrame = Time.frameCount;
			Engine.LateFrame -= Update;
			Engine.LateFrame += Update;
			live.Add(t);
		}

		internal static void Remove(Tween t) => live.Remove(t);

		static void Update()
		{
			lastFrame = Time.frameCount;
			foreach (var t in live.ToArray())
			{
				if (t.killed || t.complete) continue;
				if (t.target is not null && !t.target) { t.killed = true; continue; }
				if (t.createdFrame != Time.frameCount) t.Goto(t.elapsed + Time.deltaTime, true);
			}
			live.RemoveAll(t => t.killed || t.complete);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
			new TweenerCore<int>(null, getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f), (a, b) => a + b);

		internal static Tweener To(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			new TweenerCore<float>(target, getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

		internal static Tweener To(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
			new TweenerCore<Vector3>(target, getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

		public static Sequence Sequence() => new Sequence();

		/// <summary>Jumps every live tween to its end and fires its OnComplete; the callbacks of a
		/// sequence's parts fire only withCallbacks. Endless loops go on. Returns how many completed.</summary>
		public static int CompleteAll(bool withCallbacks = false)
		{
			int n = 0;
			foreach (var t in live.ToArray())
				if (!t.killed && t.loops >= 0 && t.Goto(t.Length, withCallbacks))
				{
					n++;
					if (!withCallbacks) t.onComplete?.Invoke();
				}
			live.RemoveAll(t => t.killed || t.complete);
			return n;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

		/// <summary>Adds the tween at the sequence's end; from then on the sequence plays it.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.Remove(t);
			s.parts.Add((t, s.duration));
			s.duration += t.Length;
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
	}

	public static class TweenExtensions
	{
		sealed class Completion : YieldInstruction
		{
			readonly Tween t;
			internal Completion(Tween t) { this.t = t; }
			// An endless loop counts as done at the end of its first loop, so nothing waits forever.
			protected internal override bool KeepWaiting => !(t.complete || t.killed || (t.loops < 0 && t.elapsed >= t.delay + t.duration));
		}

		/// <summary>
		/// In this stub, waiting on an endless loop ends after its first loop. In DOTween the wait
		/// lasts until the tween is killed or completes.
		/// </summary>
		public static YieldInstruction WaitForCompletion(this Tween t) => new Completion(t);
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
			DOTween.To(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);

		public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
			DOTween.To(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);
	}

	public static class DOTweenModuleUI
	{
		internal static Tweener Fade(Graphic target, float endValue, float duration) =>
			DOTween.To(target, () => target.color.a, a => target.color.a = a, endValue, duration);

		public static Tweener DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
			DOTween.To(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
	}

	public static class ShortcutExtensionsTMPText
	{
		public static Tweener DOFade(this TMP_Text target, float endValue, float duration) => DOTweenModuleUI.Fade(target, endValue, duration);
	}
}
