// Stand-in for DOTween: tweens on simulated time that end exactly on their value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum Ease { Linear, OutQuad, InCirc, OutCirc }

	public class Tween {
		internal static readonly List<Tween> running = new List<Tween>();
		/// <summary>
		/// A tween without SetEase stays Linear here, the enum's first value, while DOTween's
		/// default ease is OutQuad.
		/// </summary>
		internal Ease ease;
		internal Action onComplete;
		internal Action<float> apply;
		internal Component target;
		internal float duration, elapsed;

		static Tween() {
			Player.frameHooks += () => Array.ForEach(running.ToArray(), t => t.Advance());
		}

		void Advance() {
			if (!running.Contains(this)) return;
			float p = Math.Min(1, (elapsed += Time.deltaTime) / duration);
			apply(p == 1 ? 1 : ease switch {
				Ease.OutQuad => 1 - (1 - p) * (1 - p),
				Ease.InCirc => 1 - MathF.Sqrt(1 - p * p),
				Ease.OutCirc => MathF.Sqrt(1 - (p - 1) * (p - 1)),
				_ => p,
			});
			if (p < 1) return;
			running.Remove(this);
			onComplete?.Invoke();
		}
	}

	public class Tweener : Tween { }

	public static class ShortcutExtensions {
		static Tweener To(Component target, float duration, Action<float> apply) {
			var tween = new Tweener { target = target, duration = duration, apply = apply };
			Tween.running.Add(tween);
			return tween;
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
			float from = target.alpha;
			return To(target, duration, t => target.alpha = t == 1 ? endValue : from + (endValue - from) * t);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) {
			Vector2 from = target.anchoredPosition;
			return To(target, duration, t => target.anchoredPosition = t == 1 ? endValue : from + (endValue - from) * t);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			Vector3 from = target.localScale, to = Vector3.one * endValue;
			return To(target, duration, t => target.localScale = t == 1 ? to : from + (to - from) * t);
		}

		// Shakes about the start rotation, less as it goes, and ends on it.
		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) {
			// vibrato and randomness are ignored, and the shake always dies away as if fadeOut
			// were true; DOTween uses them to shape the shake.
			Quaternion from = target.rotation;
			return To(target, duration, t => target.rotation = t == 1 ? from : from * Quaternion.Euler(strength * (UnityEngine.Random.Range(-1f, 1f) * (1 - t))));
		}

		public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
			tween.ease = ease;
			return tween;
		}

		public static T OnComplete<T>(this T tween, Action action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}

		public static void DOKill(this Component target) {
			Tween.running.RemoveAll(t => t.target == target);
		}

		public static void Kill(this Tween tween) {
			if (tween != null) Tween.running.Remove(tween);
		}
	}
}
