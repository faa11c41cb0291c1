// Stand-in for the Unity engine: host hooks for data folder, layers, random seed, resources and URLs.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static string dataPath = "data";
		// Data folder (PlayerPrefs file, services); setting it reloads PlayerPrefs from <DataPath>/prefs.json.
		public static string DataPath { get => dataPath; set { dataPath = value; PlayerPrefs.Load(); } }
		internal static string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static void SetLayers(params string[] names) => Layers = (string[])names.Clone();
		public static void Seed(int seed) => Random.InitState(seed);
		internal static readonly Dictionary<string, Object> Resources = new();
		public static void RegisterResource(string path, Object asset) => Resources[path] = asset;
		public static List<string> OpenedUrls { get; } = new();

		// Called by Reset: drops resources, in-memory prefs, opened URLs and input (layers and DataPath stay).
		internal static void ResetData()
		{
			Resources.Clear();
			PlayerPrefs.Clear();
			OpenedUrls.Clear();
			Input.Reset();
		}
	}
}
