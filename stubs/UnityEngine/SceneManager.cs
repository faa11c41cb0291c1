// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are builders registered by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> builders = new();
		internal static string pending;
		internal static bool busy;
		static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => active;

		// During a frame the load happens at the end of that frame, otherwise at once.
		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
			if (!EngineHost.inFrame && !busy) LoadPending();
		}

		internal static void LoadPending()
		{
			while (pending != null && !busy)
			{
				var name = pending;
				pending = null;
				busy = true;
				try { Load(name); } finally { busy = false; }
			}
		}

		// Unloads the scene (DontDestroyOnLoad and asset objects stay), builds the new one with messages held back,
		// then Awake+OnEnable in creation order, then sceneLoaded.
		static void Load(string name)
		{
			Engine.DestroyRoots(g => !g.keep && !g.asset);
			active = new Scene { name = name };
			Engine.loading = true;
			try { builders[name](); } finally { Engine.loading = false; }
			foreach (var g in Engine.objects.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is not Transform) Engine.Wake(c);
			Time.levelStart = Time.scaledClock;
			var handlers = sceneLoaded;
			if (handlers == null) return;
			foreach (Action<Scene, LoadSceneMode> h in handlers.GetInvocationList())
				try { h(active, LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Reset()
		{
			builders.Clear();
			pending = null;
			busy = false;
			active = default;
			sceneLoaded = null;
		}
	}
}
