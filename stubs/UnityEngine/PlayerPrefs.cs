// Stand-in for the Unity engine: PlayerPrefs kept in memory and saved to <DataPath>/prefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new();
			public Dictionary<string, string> Strings { get; set; } = new();
		}
		static Store store;
		static string FilePath => Path.Combine(EngineHost.DataPath, "prefs.json");
		static Store Prefs { get { if (store == null) Load(); return store; } }

		internal static void Load()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}
		internal static void Clear() => store = new Store();

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
		static void Set<T>(Dictionary<string, T> d, string key, T v)
		{
			Remove(key);
			d[key] = v;
			// Each set writes the file at once here, while Unity keeps changes in memory until
			// Save or quit.
			Save();
		}
		public static void SetInt(string key, int v) => Set(Prefs.Ints, key, v);
		public static void SetString(string key, string v) => Set(Prefs.Strings, key, v);
		public static int GetInt(string key, int def = 0) => Prefs.Ints.TryGetValue(key, out var v) ? v : def;
		public static string GetString(string key, string def = "") => Prefs.Strings.TryGetValue(key, out var v) ? v : def;
		public static bool HasKey(string key) => Prefs.Ints.ContainsKey(key) || Prefs.Strings.ContainsKey(key);
		static void Remove(string key) { Prefs.Ints.Remove(key); Prefs.Strings.Remove(key); }
	}
}
