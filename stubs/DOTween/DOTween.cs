// Stand-in for DOTween, the tween engine: tweens run on the player's simulated time, reach their end
// value exactly, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum Ease { Linear, OutQuad, InCirc, OutCirc }

	public class Tween {
		internal static readonly List<Tween> running = new List<Tween>();
		internal Ease ease;
		internal Action onComplete;
		readonly float duration;
		readonly Action<float> apply;
		float elapsed;

		static Tween() {
			Player.frameHooks += () => Array.ForEach(running.ToArray(), t => t.Advance());
		}

		internal Tween(float duration, Action<float> apply) {
			this.duration = duration;
			this.apply = apply;
			running.Add(this);
		}

		void Advance() {
			if (!running.Contains(this)) return;
			elapsed += Time.deltaTime;
			float p = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
			apply(p >= 1 ? 1 : Eased(p));
			if (p < 1) return;
			running.Remove(this);
			onComplete?.Invoke();
		}

		float Eased(float p) => ease switch {
			Ease.OutQuad => 1 - (1 - p) * (1 - p),
			Ease.InCirc => 1 - MathF.Sqrt(1 - p * p),
			Ease.OutCirc => MathF.Sqrt(1 - (p - 1) * (p - 1)),
			_ => p,
		};
	}

	public class Tweener : Tween {
		internal Tweener(float duration, Action<float> apply) : base(duration, apply) { }
	}

	public static class ShortcutExtensions {
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
			float from = target.alpha;
			return new Tweener(duration, t => target.alpha = t >= 1 ? endValue : from + (endValue - from) * t);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) {
			Vector2 from = target.anchoredPosition;
			return new Tweener(duration, t => target.anchoredPosition = t >= 1 ? endValue : from + (endValue - from) * t);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			Vector3 from = target.localScale, to = Vector3.one * endValue;
			return new Tweener(duration, t => target.localScale = t >= 1 ? to : from + (to - from) * t);
		}

		// Shakes about the start rotation, less as it goes, and ends on it.
		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) {
			Quaternion from = target.rotation;
			return new Tweener(duration, t => target.rotation = t >= 1 ? from : from * Quaternion.Euler(strength * (UnityEngine.Random.Range(-1f, 1f) * (1 - t))));
		}

		public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
			tween.ease = ease;
			return tween;
		}

		public static T OnComplete<T>(this T tween, Action action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}

		public static void Kill(this Tween tween) {
			if (tween != null) Tween.running.Remove(tween);
		}
	}
}
