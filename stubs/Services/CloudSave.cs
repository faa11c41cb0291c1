// Stand-in for the cloud save database: JSON strings by path, kept in <persistentDataPath>/cloud.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Services
{
	public static class CloudSave
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "cloud.json");

		static Dictionary<string, string> Read() => File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		public static void Save(string path, string json)
		{
			var all = Read();
			all[path] = json;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		}

		// The stored JSON or null.
		public static string Load(string path) => Read().TryGetValue(path, out var json) ? json : null;
	}
}
