// Stand-in for the Unity engine: Camera, renderers, TextMesh, Material, Shader, Font and Sprite (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float aspect = 1080f / 1920f;
		// The active camera tagged "MainCamera", else the first active camera.
		public static Camera main
		{
			get
			{
				var all = FindObjectsOfType<Camera>();
				foreach (var c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// A box at the position, as large as the world scale.
		public Bounds bounds => new(transform.position, transform.lossyScale);
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
	}

	// Colour properties by name; color is "_Color".
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new();
		public Material(Shader shader) => colors["_Color"] = Color.white;
		public Material(Material source)
		{
			name = source.name;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
		public void SetColor(string name, Color value) => colors[name] = value;
		public bool HasProperty(string name) => colors.ContainsKey(name);
		// Blends every colour property of the two materials.
		public void Lerp(Material start, Material end, float t)
		{
			var keys = new HashSet<string>(start.colors.Keys);
			keys.UnionWith(end.colors.Keys);
			foreach (var k in keys)
				colors[k] = Color.Lerp(start.HasProperty(k) ? start.GetColor(k) : end.GetColor(k), end.HasProperty(k) ? end.GetColor(k) : start.GetColor(k), t);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new() { name = name };
	}

	public class Font : Object { }
	public class Sprite : Object { }
}
