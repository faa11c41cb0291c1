// Stand-in for the DOTween library: shortcut extensions on engine components.
using System;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		internal static Tweener Make(object target, float duration, V4 value, Func<V4> get, Action<V4> set) =>
			TweenManager.Add(new Tweener { target = target, duration = duration, value = value, get = get, set = set });

		static Tweener Custom(object target, float duration, Action init, Action<float> apply)
		{
			var t = Make(target, duration, default, null, null);
			t.init = init;
			t.custom = apply;
			return t;
		}

		static V4 F(float f) => new V4(f, 0, 0, 0);
		static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);
		static Vector3 V(V4 v) => new Vector3(v.X, v.Y, v.Z);
		static V4 C(Color c) => new V4(c.r, c.g, c.b, c.a);
		static Color C(V4 v) => new Color(v.X, v.Y, v.Z, v.W);

		// Transform
		public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
			Make(t, duration, F(endValue), () => F(t.position.y), v => { var p = t.position; p.y = v.X; t.position = p; });

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
			Make(t, duration, F(endValue), () => F(t.localPosition.y), v => { var p = t.localPosition; p.y = v.X; t.localPosition = p; });

		public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration) =>
			Make(t, duration, F(endValue), () => F(t.localPosition.z), v => { var p = t.localPosition; p.z = v.X; t.localPosition = p; });

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			Make(t, duration, V(endValue), () => V(t.localScale), v => t.localScale = V(v));

		public static Tweener DOScale(this Transform t, float endValue, float duration) =>
			t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
			Make(t, duration, F(endValue), () => F(t.localScale.y), v => { var s = t.localScale; s.y = v.X; t.localScale = s; });

		/// <summary>
		/// WorldAxisAdd: adds endValue around world axes (rotation = Euler(endValue * k) * start).
		/// Fast: to endValue by the shortest way per axis, or by the full amount when SetRelative.
		/// </summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion q0 = default;
			Vector3 from = default, to = default;
			Tweener tw = null;
			tw = Custom(t, duration, () =>
			{
				q0 = t.rotation;
				from = t.eulerAngles;
				var d = tw.relative ? endValue : endValue - from;
				if (!tw.relative) d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
				to = from + d;
			}, k => t.rotation = mode == RotateMode.WorldAxisAdd
				? Quaternion.Euler(endValue * k) * q0
				: Quaternion.Euler(from + (to - from) * k));
			return tw;
		}

		static float Wrap(float a) => ((a % 360) + 540) % 360 - 180;

		/// <summary>
		/// Adds the change since the last update, so it combines with other tweens.
		/// </summary>
		public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			float last = 0;
			return Custom(t, duration, () => last = 0, k =>
			{
				var d = Quaternion.Euler(byValue * k) * Quaternion.Inverse(Quaternion.Euler(byValue * last));
				t.rotation = mode == RotateMode.WorldAxisAdd ? d * t.rotation : t.rotation * d;
				last = k;
			});
		}

		/// <summary>
		/// Adds the change since the last update (SetRelative has no effect).
		/// </summary>
		public static Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration)
		{
			float last = 0;
			return Custom(t, duration, () => last = 0, k => { t.localScale += byValue * (k - last); last = k; });
		}

		/// <summary>
		/// X/Z move linearly; Y = lerp(start.y, end.y) plus numJumps arcs of height jumpPower. The Sequence eases OutQuad.
		/// </summary>
		public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			Vector3 s = default;
			int n = Math.Max(1, numJumps);
			var jump = Custom(t, duration, () => s = t.position, k =>
			{
				var p = s + (endValue - s) * k;
				float u = k * n - MathF.Floor(k * n);
				p.y += jumpPower * 4 * u * (1 - u);
				t.position = p;
			}).SetEase(Ease.Linear);
			var seq = DOTween.Sequence().SetEase(Ease.OutQuad).Append(jump);
			seq.target = t;
			return seq;
		}

		/// <summary>
		/// Swings around punch vibrato times with fading amplitude and returns to the start rotation.
		/// </summary>
		public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Quaternion q0 = default;
			return Custom(t, duration, () => q0 = t.rotation, k =>
			{
				float w = MathF.Sin(k * Math.Max(1, vibrato) * MathF.PI) * (1 - k);
				if (w < 0) w *= Math.Clamp(elasticity, 0, 1);
				t.rotation = q0 * Quaternion.Euler(punch * w);
			});
		}

		public static Tweener DOOrthoSize(this Camera c, float endValue, float duration) =>
			Make(c, duration, F(endValue), () => F(c.orthographicSize), v => c.orthographicSize = v.X);

		public static Tweener DOColor(this Material m, Color endValue, float duration) =>
			Make(m, duration, C(endValue), () => C(m.color), v => m.color = C(v));

		// Alpha fades keep the current RGB.
		public static Tweener DOFade(this Material m, float endValue, float duration) =>
			Make(m, duration, F(endValue), () => F(m.color.a), v => { var c = m.color; c.a = v.X; m.color = c; });

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
			Make(r, duration, F(endValue), () => F(r.color.a), v => { var c = r.color; c.a = v.X; r.color = c; });

		public static Tweener DOFade(this Image i, float endValue, float duration) =>
			Make(i, duration, F(endValue), () => F(i.color.a), v => { var c = i.color; c.a = v.X; i.color = c; });

		/// <summary>
		/// Tweens volume; the end value is clamped to 0..1.
		/// </summary>
		public static Tweener DOFade(this AudioSource a, float endValue, float duration) =>
			Make(a, duration, F(Math.Clamp(endValue, 0, 1)), () => F(a.volume), v => a.volume = v.X);

		/// <summary>
		/// Kills the top-level tweens made from this component (see DOTween.Kill).
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

		/// <summary>
		/// Sends the started top-level tweens made from this component back to their start values
		/// (they are not paused: the caller kills them).
		/// </summary>
		public static int DORewind(this Component target)
		{
			int n = 0;
			foreach (var t in TweenManager.Live.ToArray())
			{
				if (!t.active || !ReferenceEquals(t.target, target) || !t.started) continue;
				t.SetTime(0, false);
				n++;
			}
			return n;
		}
	}
}
