// Stand-in for the Unity engine: Mathf, Random (seeded, deterministic) and Bounds.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static int RoundToInt(float v) => (int)MathF.Round(v, MidpointRounding.ToEven);
		public static int CeilToInt(float v) => (int)MathF.Ceiling(v);
		public static bool Approximately(float a, float b) =>
			MathF.Abs(b - a) < MathF.Max(1E-06f * MathF.Max(MathF.Abs(a), MathF.Abs(b)), Epsilon * 8);
	}

	public static class Random
	{
		/// <summary>
		/// This stub seeds with 0 until InitState and draws from System.Random, so every run
		/// repeats, and a seed gives other numbers than in Unity.
		/// </summary>
		static System.Random rng = new(0);
		public static void InitState(int seed) => rng = new System.Random(seed);
		// Max excluded.
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : max < min ? max + 1 + rng.Next(min - max) : min;
		// Max included.
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public override string ToString() => $"Center: {center}, Extents: {extents}";
	}
}
