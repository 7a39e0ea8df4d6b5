// Stand-in for DOTween (DG.Tweening), a Unity asset: Tween, Tweener, Sequence and the settings the game
// uses. Tweens really move their values each frame (linear interpolation),
// on scaled time unless SetUpdate(true). They are updated once a frame after the coroutines (and after
// the Animators); a tween whose target object was destroyed is killed silently; Engine.Reset kills all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void TweenCallback<in T>(T value);

	public enum LoopType
	{
		Restart = 0,
		Yoyo = 1
	}

	public abstract class Tween
	{
		/// <summary>
		/// Called once when the tween reaches its end (not when killed without completing).
		/// </summary>
		public TweenCallback onComplete;

		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool isIndependentUpdate;

		internal Sequence sequenceParent;
		internal bool active = true;
		internal float elapsed;

		private bool startupDone;
		private int loopIndex;
		private bool completeFired;

		internal Tween()
		{
			TweenManager.Add(this);
		}

		/// <summary>
		/// Stops the tween for good; with complete true it first jumps to its end and calls onComplete
		/// (not for infinite loops, as DOTween).
		/// </summary>
		public void Kill(bool complete = false)
		{
			if (!active)
				return;
			if (sequenceParent != null)
				return; // a tween inside a Sequence is controlled by it
			if (complete && loops >= 0)
			{
				elapsed = FullDuration;
				Goto(elapsed);
			}
			Deactivate();
		}

		internal virtual void Deactivate()
		{
			active = false;
		}

		/// <summary>
		/// Length of one loop.
		/// </summary>
		internal abstract float LoopDuration { get; }

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : LoopDuration * Math.Max(loops, 1); }
		}

		internal bool IsComplete
		{
			get { return loops >= 0 && elapsed >= FullDuration; }
		}

		/// <summary>
		/// Captures the start value; done when the tween is first reached.
		/// </summary>
		internal abstract void Startup();

		/// <summary>
		/// Puts the animated values at that position of one loop, 0..LoopDuration.
		/// </summary>
		internal abstract void ApplyPosition(float position);

		internal abstract bool TargetDestroyed();

		/// <summary>
		/// Moves to time t since the tween started, across loops.
		/// </summary>
		internal void Goto(float t)
		{
			float local = t;
			if (!startupDone)
			{
				startupDone = true;
				loopIndex = 0;
				Startup();
			}

			float d = LoopDuration;
			bool finite = loops >= 0;
			int count = Math.Max(loops, 1);
			int targetLoop;
			float time;
			if (d <= 0f)
			{
				targetLoop = finite ? count - 1 : 0;
				time = 0f;
			}
			else if (finite && local >= d * count)
			{
				targetLoop = count - 1;
				time = d;
			}
			else
			{
				targetLoop = (int)Math.Floor(local / d);
				time = local - targetLoop * d;
			}

			while (loopIndex < targetLoop && active)
			{
				ApplyLoopTime(d);
				loopIndex++;
				if (loopType != LoopType.Yoyo)
					ApplyPosition(0f);
			}
			while (loopIndex > targetLoop && active)
			{
				ApplyLoopTime(0f);
				loopIndex--;
				if (loopType != LoopType.Yoyo)
					ApplyPosition(d);
			}
			if (!active)
				return;
			ApplyLoopTime(time);

			bool done = finite && (d <= 0f || local >= d * count);
			if (!done)
			{
				completeFired = false;
			}
			else if (!completeFired)
			{
				completeFired = true;
				if (onComplete != null)
					onComplete();
			}
		}

		private void ApplyLoopTime(float time)
		{
			bool backward = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			ApplyPosition(backward ? LoopDuration - time : time);
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
		}
	}

	/// <summary>
	/// A tween of one value from its value at startup to endValue.
	/// </summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly object target;
		private readonly Func<T> getter;
		private readonly Action<T> setter;
		private readonly Func<T, T, float, T> lerp;
		private readonly T endValue;
		private readonly float duration;
		private T startValue;

		internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = Math.Max(duration, 0f);
			this.lerp = lerp;
		}

		internal override float LoopDuration
		{
			get { return duration; }
		}

		internal override void Startup()
		{
			startValue = getter();
		}

		internal override void ApplyPosition(float position)
		{
			float fraction = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
			setter(lerp(startValue, endValue, fraction));
		}

		internal override bool TargetDestroyed()
		{
			var unityObject = target as UnityEngine.Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}
	}

	/// <summary>
	/// Tweens and intervals one after another (Append) or together (Join).
	/// </summary>
	public sealed class Sequence : Tween
	{
		private struct Item
		{
			public Tween tween;
			public float start;
		}

		private readonly List<Item> items = new List<Item>();
		private float duration;
		private float lastInsertTime;
		private float lastPosition;

		internal Sequence()
		{
		}

		/// <summary>
		/// Adds the tween after everything added so far.
		/// </summary>
		public Sequence Append(Tween t)
		{
			lastInsertTime = duration;
			Insert(lastInsertTime, t);
			return this;
		}

		/// <summary>
		/// Adds the tween at the start of the last appended one.
		/// </summary>
		public Sequence Join(Tween t)
		{
			Insert(lastInsertTime, t);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			lastInsertTime = duration;
			duration += Math.Max(interval, 0f);
			return this;
		}

		private void Insert(float at, Tween t)
		{
			if (t == null || t.sequenceParent != null || !t.active)
				return;
			t.sequenceParent = this;
			if (t.loops < 0)
				t.loops = 1; // infinite loops are not allowed inside a sequence
			TweenManager.Remove(t);
			items.Add(new Item { tween = t, start = at });
			duration = Math.Max(duration, at + t.FullDuration);
		}

		internal override float LoopDuration
		{
			get { return duration; }
		}

		internal override void Startup()
		{
		}

		internal override void ApplyPosition(float position)
		{
			float from = lastPosition;
			lastPosition = position;
			if (position >= from)
			{
				for (int i = 0; i < items.Count && active; i++)
				{
					Item item = items[i];
					float full = item.tween.FullDuration;
					if (item.start <= position && item.start + full >= from)
						item.tween.Goto(Math.Min(Math.Max(position - item.start, 0f), full));
				}
			}
			else
			{
				for (int i = items.Count - 1; i >= 0 && active; i--)
				{
					Item item = items[i];
					float full = item.tween.FullDuration;
					if (item.start <= from && item.start + full >= position)
						item.tween.Goto(Math.Min(Math.Max(position - item.start, 0f), full));
				}
			}
		}

		internal override bool TargetDestroyed()
		{
			foreach (Item item in items)
				if (item.tween.TargetDestroyed())
					return true;
			return false;
		}

		internal override void Deactivate()
		{
			base.Deactivate();
			foreach (Item item in items)
				item.tween.active = false;
		}
	}

	/// <summary>
	/// The running tweens (not those inside a Sequence); updated by UnityEngine.FrameHooks.
	/// </summary>
	internal static class TweenManager
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			FrameHooks.Ensure();
			tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			tweens.Remove(t);
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.sequenceParent != null)
					continue;
				if (t.TargetDestroyed())
				{
					t.Deactivate();
					continue;
				}
				t.elapsed += t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
				// As DOTween's safe mode: an exception in a tween (or its callback) is logged and kills it.
				try
				{
					t.Goto(t.elapsed);
				}
				catch (Exception e)
				{
					t.Deactivate();
					Engine.Report(e);
					continue;
				}
				if (t.active && t.IsComplete)
					t.Deactivate();
			}
			tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
		}

		internal static void KillAll()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && t.sequenceParent == null)
					t.Deactivate();
			}
			tweens.Clear();
		}
	}
}
