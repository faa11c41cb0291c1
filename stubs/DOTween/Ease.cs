// Stand-in for the DOTween library: the Ease enum and the easing curves.
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset, Linear, InSine, InOutSine, InQuad, OutQuad, OutCubic, InExpo, OutExpo, InOutExpo, OutCirc,
		InBack, OutBack, InBounce, OutBounce, Flash, OutFlash, InOutFlash
	}

	static class Eases
	{
		/// <summary>
		/// Eased value of progress t (0..1). overshoot: Back strength, or the number of flashes.
		/// </summary>
		internal static float Eval(Ease e, float t, float overshoot, float period)
		{
			float s = overshoot, u = t - 1;
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
				case Ease.InOutSine: return (1 - MathF.Cos(t * MathF.PI)) / 2;
				case Ease.InQuad: return t * t;
				case Ease.OutCubic: return 1 + u * u * u;
				case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * u);
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					return t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : 1 - MathF.Pow(2, 10 - 20 * t) / 2;
				case Ease.OutCirc: return MathF.Sqrt(MathF.Max(0, 1 - u * u));
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: return 1 + u * u * ((s + 1) * u + s);
				case Ease.InBounce: return 1 - Bounce(1 - t);
				case Ease.OutBounce: return Bounce(t);
				case Ease.Flash: return Flash(t, t, overshoot, period);
				case Ease.OutFlash: return Flash(t, 1 - (1 - t) * (1 - t), overshoot, period);
				case Ease.InOutFlash: return Flash(t, t < 0.5f ? 2 * t * t : 1 - 2 * u * u, overshoot, period);
				default: return 1 - (1 - t) * (1 - t); // OutQuad (and Unset)
			}
		}

		static float Bounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1 / d) return k * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}

		/// <summary>
		/// n = (int)count trips between start (0) and end (1) along the warped time w: an odd n ends on the end
		/// value, an even n back on the start. |period| (0..1) shrinks the swings towards that final value over time.
		/// </summary>
		static float Flash(float t, float w, float count, float period)
		{
			int n = Math.Max(1, (int)count);
			float x = Math.Clamp(w, 0, 1) * n;
			int i = Math.Min((int)x, n - 1);
			float tri = i % 2 == 0 ? x - i : 1 - (x - i);
			float final = n % 2;
			float env = 1 - Math.Clamp(MathF.Abs(period), 0, 1) * Math.Clamp(t, 0, 1);
			return final + (tri - final) * env;
		}
	}
}
