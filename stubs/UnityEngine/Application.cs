// Stand-in for the Unity engine: Application, Resources, ScreenCapture, WWW and LayerMask.
using System;
using System.IO;
using System.Net;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath => EngineHost.DataPath;
		/// <summary>
		/// Unlike Unity, which hands the URL to the system to open, this stub only prints it and
		/// adds it to EngineHost.OpenedUrls.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OPEN URL " + url);
			EngineHost.OpenedUrls.Add(url);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => EngineHost.Resources.TryGetValue(path, out var o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class ScreenCapture
	{
		// Writes a blank 1x1 PNG.
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
	}

	public class WWW
	{
		// Spaces become '+', as in Unity.
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new() { value = v };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(EngineHost.Layers, name);
	}
}
