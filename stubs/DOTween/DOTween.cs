// Stand-in for DOTween (DG.Tweening), a Unity asset: the static entry points (DOTween, DOVirtual), the
// settings extensions (OnComplete, SetLoops, SetUpdate) and the shortcut extensions the
// game calls (DOScale on Transform; DOFade, DOColor on UI graphics; DOAnchorPos, DOAnchorPosX).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>
		/// Kills every running tween without completing it.
		/// </summary>
		public static void KillAll()
		{
			TweenManager.KillAll();
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// Calls onVirtualUpdate with a value going from "from" to "to" over duration, at every update.
		/// </summary>
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			float value = from;
			return new TweenerCore<float>(null, () => value, v =>
			{
				value = v;
				if (onVirtualUpdate != null)
					onVirtualUpdate(v);
			}, to, duration, Lerp.F);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}

		/// <summary>
		/// loops -1: forever.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops < 0 ? -1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>
		/// true: runs on unscaled time (also while Time.timeScale is 0).
		/// </summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null)
				t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp.V3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>
		/// Tweens the alpha only.
		/// </summary>
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, Lerp.F);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2>(target, () => target.anchoredPosition, v =>
			{
				target.anchoredPosition = v;
			}, endValue, duration, Lerp.V2);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.anchoredPosition.x, x =>
			{
				Vector2 p = target.anchoredPosition;
				p.x = x;
				target.anchoredPosition = p;
			}, endValue, duration, Lerp.F);
		}
	}

	internal static class Lerp
	{
		internal static float F(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Vector2 V2(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		internal static Vector3 V3(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}
}
