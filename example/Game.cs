using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Utilities;
using BravoVio.ZenBox.Gameplay;
using H.Common;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GameHost
{
	/// <summary>
	/// The engine's part for the game: sets the engine stand-in up, builds prefabs and scenes in code,
	/// delivers taps, clicks and keys and describes the screen. Program and tests drive it.
	/// </summary>
	public static partial class Game
	{
		public const int DefaultSeed = 12345;
		public static readonly Vector2 ScreenCentre = new Vector2(540, 960);

		/// <summary>
		/// Fresh engine and framework; registers layers, data folder, seed, resources and scenes.
		/// </summary>
		public static void Setup(string dataPath = "data", int seed = DefaultSeed)
		{
			EngineHost.Reset();
			HCommon.ResetAll();
			ConsoleParameters.ForceTutorial = false;
			EngineHost.SetLayers("Default", "TransparentFX", "Ignore Raycast", "", "", "UI", "", "",
				"Layer1", "Layer2", "Layer3", "Layer4", "Layer5", "Layer6", "Layer7");
			EngineHost.DataPath = dataPath;
			EngineHost.Seed(seed);
			BuildAssets();
			EngineHost.RegisterScene("Hub", BuildHub);
			EngineHost.RegisterScene(GameSceneName, BuildGame);
		}

		/// <summary>
		/// Loads the hub; its leaderboards window's Play opens the game scene.
		/// </summary>
		public static void Start()
		{
			SceneManager.LoadScene("Hub");
			HCommon.Windows.OpenLeaderboards();
		}

		/// <summary>
		/// A press at the screen centre, then one frame so its effect shows.
		/// </summary>
		public static void Tap()
		{
			EngineHost.Press(ScreenCentre);
			EngineHost.Frame();
		}

		public static void Wait(float seconds) => EngineHost.Run(seconds);

		/// <summary>
		/// Key down for the next frame, then that frame.
		/// </summary>
		public static void Key(string name)
		{
			EngineHost.KeyDown(Enum.Parse<KeyCode>(name, true));
			EngineHost.Frame();
		}

		public static void Quit() => EngineHost.Quit();

		/// <summary>
		/// Clicks the topmost active, interactable Button labelled <paramref name="label"/>
		/// (case-insensitive), else the framework's development button of that name; then one frame.
		/// </summary>
		public static bool Click(string label)
		{
			var button = Buttons().OrderBy(b => Rank(b.transform), StringComparer.Ordinal).LastOrDefault(b => string.Equals(Label(b), label, StringComparison.OrdinalIgnoreCase));
			if (button != null) button.onClick.Invoke();
			else if (!ClickDevButton(label)) return false;
			EngineHost.Frame();
			return true;
		}

		/// <summary>
		/// What a caller that spends soft currency does: GamestateController.TryConsumeSoftCurrency,
		/// which opens the shop when the wallet holds too little.
		/// </summary>
		public static string Spend(int amount)
		{
			var controller = Object.FindObjectsOfType<GamestateController>().FirstOrDefault();
			if (controller == null) return "spend: only in the game scene";
			return "spend " + amount + ": " + (controller.TryConsumeSoftCurrency(amount) ? "succeeded" : "failed");
		}

		static bool ClickDevButton(string label)
		{
			var key = HCommon.Development.Buttons.Keys.FirstOrDefault(k => string.Equals(k, label, StringComparison.OrdinalIgnoreCase));
			return key != null && HCommon.Development.Press(key);
		}

		/// <summary>
		/// Runs a typed command line, with a line to print in <paramref name="message"/> or null;
		/// returns false for quit. While an ad plays it covers the screen: taps, clicks and keys are not delivered.
		/// </summary>
		public static bool Command(string line, out string message)
		{
			message = null;
			var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			var command = parts[0].ToLowerInvariant();
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			if (HCommon.Ads.IsPlayingAd() && (command == "tap" || command == "click" || command == "key"))
			{
				message = "an ad is playing";
				return true;
			}
			try
			{
				switch (command)
				{
					case "tap": Tap(); break;
					case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": if (!Click(arg)) message = "no button \"" + arg + "\""; break;
					case "key": Key(arg); break;
					case "spend": message = Spend(int.Parse(arg)); break;
					case "quit": Quit(); return false;
					default: message = "commands: tap | wait <s> | click <label> | key <KeyCode> | spend <n> | quit"; break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException) { message = e.Message; }
			return true;
		}

		// ---- screen ----

		/// <summary>
		/// What the screen shows: UI texts, open windows with their buttons, other buttons,
		/// world texts, and a top-down map around the cube (z up, x right).
		/// </summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.AppendLine($"== {SceneManager.GetActiveScene().name}  t={Time.unscaledTime:0.00}s  timeScale={Time.timeScale:0.##}");
			if (HCommon.Ads.IsPlayingAd()) sb.AppendLine("an ad is playing");
			var windows = Object.FindObjectsOfType<WindowFromPoint>().Where(w => w.IsOpen && w.gameObject.activeInHierarchy)
				.OrderBy(w => Rank(w.transform), StringComparer.Ordinal).ToList();
			var texts = Object.FindObjectsOfType<Text>().Where(t => Shown(t) && Owner<Button>(t.transform) == null).ToList();
			var loose = texts.Where(t => Owner<WindowFromPoint>(t.transform) == null).Select(t => Quote(t.text)).ToList();
			if (loose.Count > 0) sb.AppendLine("texts: " + string.Join(" ", loose));
			foreach (var w in windows)
			{
				var inside = texts.Where(t => Owner<WindowFromPoint>(t.transform) == w).Select(t => Quote(t.text));
				var buttons = Buttons().Where(b => Owner<WindowFromPoint>(b.transform) == w).Select(b => "[" + Label(b) + "]");
				sb.AppendLine($"window {w.GetType().Name.Replace("Window", "")}: " + string.Join(" ", inside.Concat(buttons)));
			}
			var free = Buttons().Where(b => Owner<WindowFromPoint>(b.transform) == null).Select(b => "[" + Label(b) + "]").ToList();
			if (free.Count > 0) sb.AppendLine("buttons: " + string.Join(" ", free));
			if (HCommon.Development.Buttons.Count > 0) sb.AppendLine("dev: " + string.Join(" ", HCommon.Development.Buttons.Keys.Select(k => "[" + k + "]")));
			var world = Object.FindObjectsOfType<TextMesh>().Where(t => t.gameObject.activeInHierarchy && t.text.Length > 0).Select(t => Quote(t.text)).ToList();
			if (world.Count > 0) sb.AppendLine("world: " + string.Join(" ", world));
			var player = Object.FindObjectsOfType<PlayerBehaviour>().FirstOrDefault();
			if (player != null) Map(sb, player);
			return sb.ToString().TrimEnd();
		}

		static void Map(StringBuilder sb, PlayerBehaviour player)
		{
			var p = player.transform.position;
			int cx = Mathf.RoundToInt(p.x), cz = Mathf.RoundToInt(p.z);
			var skin = player.view != null ? player.view.name.Replace("(Clone)", "") : "-";
			sb.AppendLine($"cube ({cx},{cz}) skin {skin}{(player.IsDead ? " DEAD" : "")}");
			var gems = Cells(Object.FindObjectsOfType<Gem>());
			var best = Cells(Object.FindObjectsOfType<HighScore>());
			for (int z = cz + 4; z >= cz - 4; z--)
			{
				var row = new StringBuilder("  ");
				for (int x = cx - 4; x <= cx + 4; x++)
					row.Append(x == cx && z == cz && !player.IsDead ? '@' : best.Contains((x, z)) ? 'B' : gems.Contains((x, z)) ? '*' : Cell(x, z)).Append(' ');
				sb.AppendLine(row.ToString().TrimEnd());
			}
		}

		static HashSet<(int, int)> Cells(IEnumerable<Component> items) =>
			new HashSet<(int, int)>(items.Select(c => (Mathf.RoundToInt(c.transform.position.x), Mathf.RoundToInt(c.transform.position.z))));

		/// <summary>
		/// What a straight-down ray finds at a cell, classified by layer as the game does.
		/// </summary>
		public static char Cell(int x, int z)
		{
			char c = '.';
			foreach (var hit in Physics.RaycastAll(new Vector3(x, 5, z), Vector3.down, float.MaxValue))
			{
				int layer = hit.transform.gameObject.layer;
				if (layer == TrampolineLayer) return 'T';
				if (layer == LavaLayer) c = '~';
				else if (layer == PlatformLayer && c == '.') c = '#';
			}
			return c;
		}

		static bool Shown(Text t) => t.enabled && t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text);
		static string Quote(string s) => "\"" + s.Replace("\n", " ") + "\"";

		// Active, interactable buttons, leaving out those of windows that are closing.
		// An open window covers what is below it, so only the topmost open window's buttons count then.
		static IEnumerable<Button> Buttons()
		{
			var top = Object.FindObjectsOfType<WindowFromPoint>().Where(w => w.IsOpen && w.gameObject.activeInHierarchy)
				.OrderBy(w => Rank(w.transform), StringComparer.Ordinal).LastOrDefault();
			return Object.FindObjectsOfType<Button>().Where(b => b.interactable && b.IsActive()
				&& (top == null ? Owner<WindowFromPoint>(b.transform)?.IsOpen != false : Owner<WindowFromPoint>(b.transform) == top));
		}

		static string Label(Button b)
		{
			var own = b.GetComponent<Text>();
			if (own != null) return own.text;
			var t = FirstInChildren<Text>(b.transform);
			return t != null ? t.text : b.gameObject.name;
		}

		// Sorts as presses pick the topmost: the nearest Canvas's sortingOrder, then hierarchy order.
		static string Rank(Transform t)
		{
			var canvas = Owner<Canvas>(t);
			var path = new List<string>();
			for (var x = t; x != null; x = x.parent)
			{
				int index = x.parent == null ? x.gameObject.GetInstanceID() : 0;
				while (x.parent != null && x.parent.GetChild(index) != x) index++;
				path.Insert(0, index.ToString("D9"));
			}
			return ((canvas != null ? canvas.sortingOrder : 0) + 500000).ToString("D9") + "/" + string.Join("/", path);
		}

		static T FirstInChildren<T>(Transform t) where T : Component
		{
			for (int i = 0; i < t.childCount; i++)
			{
				var c = t.GetChild(i);
				if (!c.gameObject.activeSelf) continue;
				var found = c.GetComponent<T>() ?? FirstInChildren<T>(c);
				if (found != null) return found;
			}
			return null;
		}

		static T Owner<T>(Transform t) where T : Component
		{
			for (; t != null; t = t.parent) { var c = t.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
	}
}
