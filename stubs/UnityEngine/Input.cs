// Stand-in for the Unity engine: keyboard and pointer input fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> pending = new(), down = new();
		public static Vector3 mousePosition { get; private set; }
		// True during the one frame after the host pressed the key.
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		internal static void PressKey(KeyCode key) => pending.Add(key);
		internal static void SetMousePosition(Vector2 p) => mousePosition = p;
		internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() => down.Clear();
		internal static void Reset() { pending.Clear(); down.Clear(); mousePosition = Vector3.zero; }
	}

	public enum KeyCode
	{
		None = 0,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}
}
