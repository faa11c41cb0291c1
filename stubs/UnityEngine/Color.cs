// Stand-in for the Unity engine: Color value type.
using System;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white => new(1, 1, 1, 1);
		public static Color black => new(0, 0, 0, 1);
		public static Color clear => new(0, 0, 0, 0);
		public static Color red => new(1, 0, 0, 1);
		public static Color yellow => new(1, 0.92156863f, 0.015686275f, 1);
		public static Color grey => new(0.5f, 0.5f, 0.5f, 1);
		public static Color cyan => new(0, 1, 1, 1);
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		// Component-wise and unclamped, like Unity.
		public static Color operator +(Color x, Color y) => new(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static Color operator *(Color x, Color y) => new(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		/// <summary>
		/// Unity also defines float * Color and Color / float; this stub has only Color * float, so
		/// those forms don't compile here.
		/// </summary>
		public static Color operator *(Color x, float d) => new(x.r * d, x.g * d, x.b * d, x.a * d);
		public static bool operator ==(Color x, Color y)
		{
			Color d = x - y;
			return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 9.99999944E-11f;
		}
		public static bool operator !=(Color x, Color y) => !(x == y);
		public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}
}
