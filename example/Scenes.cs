/*
 * Builds everything the two scenes use and the builders that make those scenes. BuildAssets runs
 * once per Setup inside the scope returned by EngineHost.Assets(). It fills the static fields
 * below with materials, palettes, prefabs, platform containers and audio clips, and registers
 * skins, configs and window prefabs as resources. BuildHub and BuildGame run when their scene
 * loads. They read those fields, so BuildAssets must run before either scene is built. Most wiring
 * goes through Set, which writes component fields by reflection, so each name string must match
 * the game type's field exactly as it is spelled there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Effects;
using BravoVio.ZenBox.Gameplay;
using BravoVio.ZenBox.Levels;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Saves;
using BravoVio.ZenBox.Scripts.Analytics;
using BravoVio.ZenBox.Scripts.Effects;
using BravoVio.ZenBox.Scripts.Player;
using BravoVio.ZenBox.Utilities;
using H.Framework.Config;
using H.Framework.Interstitial;
using H.Internal;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GameHost
{
	// Prefabs, configs and the two scenes, built in code as the engine would load them from assets.
	public static partial class Game
	{
		/// <summary>
		/// Used both to register BuildGame as a scene and as GameConfig.GameSceneName, so a scene
		/// opened by that name from the config is built by BuildGame.
		/// </summary>
		public const string GameSceneName = "Game";
		// Layer numbers of the table set in Setup ("Layer1".."Layer7" at 8..14).
		public const int PlatformLayer = 8, TrampolineLayer = 9, PlayerLayer = 10, GemLayer = 11, ParticleLayer = 12, LavaLayer = 13, EnvironmentLayer = 14;

		/// <summary>
		/// The one Font that every Label and WindowPrefabs.Register receives. It is null until
		/// BuildAssets runs.
		/// </summary>
		static Font font;
		/// <summary>
		/// Shared material instances that BuildAssets creates. Prefabs and BuildGame's
		/// BackgroundController and PlayerBehaviour all hold these same objects.
		/// </summary>
		static Material playerMat, glowMat, trailsMat, stampMat, skyMat, routeTop, routeBottom, envTop, envBottom, lavaMat, lavaGlow, markerMat;
		/// <summary>
		/// Four colour sets, Dusk, Sea, Forest and Sand, each derived from one base colour by
		/// Palette. They are handed to BackgroundController as backgroundColors.
		/// </summary>
		static List<BackgroundController.ColorSets> palettes;
		/// <summary>
		/// Prefab roots, created with no parent while the asset scope is open. BuildGame passes
		/// them to the scene's components rather than placing them itself.
		/// </summary>
		static GameObject basic, jump, lavaR, lavaL, defaultSkin, burn, wave, bestMarker, tapEffect;
		static Gem gem;
		static StaticTutorialBehaviour staticTutorial;
		static DynamicTutorialBehaviour dynamicTutorial;
		static EndTutorial endTutorial;
		/// <summary>
		/// Startup rows for a normal run and for the tutorial run, given to LevelGenerator beside
		/// the ordinary containers.
		/// </summary>
		static PlatformContainer startup, tutorialStartup;
		static List<PlatformContainer> containers;
		static List<GameObject> decorations;
		static List<AudioClip> clips;
		/// <summary>
		/// Built once when the type initialises, not on each Setup. Its ids red, blue and green
		/// match the ColorSets vanity ids. The remaining id, "default", is supplied separately as
		/// the player's defaultSet.
		/// </summary>
		static readonly List<PlayerBehaviour.ColorSet> colorSets = new()
		{
			Colours("red", new Color(.9f, .2f, .2f)), Colours("blue", new Color(.2f, .4f, .9f)), Colours("green", new Color(.2f, .8f, .3f)),
		};

		// ---- helpers ----

		/// <summary>
		/// Sets fields by name (public or private, declared on the type or a base type).
		/// </summary>
		public static T Set<T>(T target, params object[] namesAndValues)
		{
			// Arguments come in name/value pairs. An odd count throws IndexOutOfRangeException
			// when the last name has no value after it.
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				// A non-string in a name slot throws InvalidCastException.
				var name = (string)namesAndValues[i];
				FieldInfo f = null;
				// DeclaredOnly with a walk up BaseType finds private fields of base classes, which
				// GetField on the derived type alone would not return. The walk stops at the first
				// match, so the most derived declaration wins.
				for (var t = target.GetType(); t != null && f == null; t = t.BaseType)
					f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				// A misspelt or missing name fails here at setup, naming both the type and the
				// field.
				if (f == null) throw new MissingFieldException(target.GetType().Name, name);
				// FieldInfo.SetValue throws ArgumentException when the value's type does not fit
				// the field.
				f.SetValue(target, namesAndValues[i + 1]);
			}
			// Returning the target lets a call add a component and wire it in one expression, as
			// with gem and player.
			return target;
		}

		/// <summary>
		/// A child GameObject (or a root when parent is null) with components added in order.
		/// </summary>
		public static GameObject Child(string name, Transform parent, Vector3 position = default, int layer = 0, params Type[] components)
		{
			var g = new GameObject(name) { layer = layer };
			// SetParent with worldPositionStays false, so the position assigned next is relative
			// to the parent. For a root it is the world position.
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = position;
			foreach (var c in components) g.AddComponent(c);
			return g;
		}

		/// <summary>
		/// A UI object: RectTransform at a centre offset with a size (zero size covers the parent).
		/// </summary>
		internal static GameObject Ui(string name, Transform parent, Vector2 position = default, Vector2 size = default)
		{
			// The RectTransform is added at creation, so anchoredPosition and sizeDelta can be set
			// straight away.
			var g = new GameObject(name, typeof(RectTransform));
			if (parent != null) g.transform.SetParent(parent, false);
			var r = g.GetComponent<RectTransform>();
			r.anchoredPosition = position;
			r.sizeDelta = size;
			return g;
		}

		static GameObject CanvasRoot(string name, int sortingOrder)
		{
			var g = Ui(name, null);
			// Game.Rank orders by sortingOrder plus 500000, padded to nine digits. So the Splash
			// at 200 ("000500200") sorts above TapCanvas 20, TutorialCanvas 10, and Menu and
			// InputCanvas at 0.
			g.AddComponent<Canvas>().sortingOrder = sortingOrder;
			return g;
		}

		/// <summary>
		/// Game.Label(Button) reads a Text on the button's own object first. A label added to a
		/// button's object is therefore the name that Click matches, case-insensitively.
		/// </summary>
		static Text Label(GameObject g, string text)
		{
			var t = g.AddComponent<Text>();
			t.text = text;
			t.font = font;
			return t;
		}

		static GameObject Box(GameObject g, Vector3 centre, Vector3 size, bool trigger)
		{
			var b = g.AddComponent<BoxCollider>();
			b.center = centre;
			b.size = size;
			b.isTrigger = trigger;
			return g;
		}

		static GameObject Mesh(GameObject g, Material m)
		{
			g.AddComponent<MeshRenderer>().sharedMaterial = m;
			return g;
		}

		static SpriteRenderer SpriteChild(string name, Transform parent, Vector3 position = default)
		{
			var s = Child(name, parent, position).AddComponent<SpriteRenderer>();
			// Each sprite renderer gets its own new Sprite, named like its object.
			s.sprite = new Sprite { name = name };
			return s;
		}

		static Material Mat(string name, Color c)
		{
			var m = new Material(Shader.Find("Standard")) { name = name };
			m.color = c;
			return m;
		}

		/// <summary>
		/// Example for red (.9,.2,.2): left (.63,.14,.14), right (.45,.1,.1), glow keeps the RGB
		/// with alpha .6.
		/// </summary>
		static PlayerBehaviour.ColorSet Colours(string id, Color c) => new PlayerBehaviour.ColorSet
		{
			SetId = id, LeftColor = Dim(c, 0.7f), TopColor = c, RightColor = Dim(c, 0.5f), glowColor = new Color(c.r, c.g, c.b, 0.6f),
		};

		/// <summary>
		/// Alpha is kept. A factor above 1 brightens with no clamp here, as Palette does with 1.2.
		/// </summary>
		static Color Dim(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a);

		static List<T> ListOf<T>(params T[] items) => new List<T>(items);

		/// <summary>
		/// Every clip created here has length 1.
		/// </summary>
		static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };

		// ---- assets ----

		static void BuildAssets()
		{
			// Every asset is created while this scope is open. The scope is disposed only after
			// RegisterResources has run.
			using (EngineHost.Assets())
			{
				font = new Font { name = "Placeholder" };
				playerMat = Mat("Player", Color.white); glowMat = Mat("Glow", Color.white); trailsMat = Mat("Trails", Color.white);
				stampMat = Mat("Stamp", Color.white); skyMat = Mat("Sky", Color.white); markerMat = Mat("Marker", Color.white);
				routeTop = Mat("RouteTop", Color.white); routeBottom = Mat("RouteBottom", Color.grey);
				envTop = Mat("EnvironmentTop", Color.white); envBottom = Mat("EnvironmentBottom", Color.grey);
				lavaMat = Mat("Lava", Color.red); lavaGlow = Mat("LavaGlow", Color.yellow);
				palettes = ListOf(Palette("Dusk", new Color(.35f, .25f, .5f)), Palette("Sea", new Color(.1f, .45f, .6f)),
					Palette("Forest", new Color(.2f, .5f, .25f)), Palette("Sand", new Color(.8f, .65f, .4f)));
				// A fresh list on each Setup. BuildPrefabs appends nine clips, and BuildGame and
				// Sfx read them by position, so their order matters.
				clips = new List<AudioClip>();
				// The font and materials above must exist first, because prefabs and window
				// prefabs take them.
				BuildPrefabs();
				RegisterResources();
			}
		}

		/// <summary>
		/// Example for Sand (.8,.65,.4): sky (.4,.325,.2), route top _Color2 (.96,.78,.48), route
		/// bottom (.48,.39,.24).
		/// </summary>
		static BackgroundController.ColorSets Palette(string name, Color c)
		{
			var top = Mat(name + "RouteTop", c);
			top.SetColor("_Color2", Dim(c, 1.2f));
			return new BackgroundController.ColorSets
			{
				background = Mat(name + "Sky", Dim(c, 0.5f)), routeTop = top, routeBottom = Mat(name + "RouteBottom", Dim(c, 0.6f)),
				environmentTop = Mat(name + "EnvTop", Dim(c, 0.8f)), environmentBottom = Mat(name + "EnvBottom", Dim(c, 0.4f)),
				lava = Mat(name + "Lava", new Color(1f, .3f, .1f)), lavaGlow = Mat(name + "LavaGlow", new Color(1f, .8f, .2f)),
			};
		}

		static void BuildPrefabs()
		{
			// Platforms: pivot on the top face at y = 0; colliders sit below it (top at -0.05) so a ray
			// cast down from the cube's pivot starts outside them, and are a little smaller than a cell
			// so neighbours do not touch. The cube's own box reaches down into them (triggers).
			basic = Platform<BasicPlatform>("Basic", PlatformType.Basic);
			// Its Button child sits on TrampolineLayer with a solid box from y -0.15 to -0.05.
			// Game.Cell returns 'T' as soon as its downward ray hits that layer, so jump cells map
			// as 'T'.
			jump = Platform<JumpPlatform>("Jump", PlatformType.Jump);
			var glow = Mesh(Child("Glow", jump.transform, new Vector3(0, 0.05f, 0), 0, typeof(GlowEffect)), glowMat);
			glow.transform.localScale = new Vector3(1.2f, 0.1f, 1.2f);
			glow.SetActive(false);
			var button = Box(Mesh(Child("Button", jump.transform, Vector3.zero, TrampolineLayer), markerMat), new Vector3(0, -0.1f, 0), new Vector3(0.6f, 0.1f, 0.6f), false);
			Set(jump.GetComponent<JumpPlatform>(), "glow", glow.GetComponent<GlowEffect>(), "button", button);
			// Lava_R extends one extra cell along z and Lava_L along x, matching the R and L
			// letters in container strings.
			lavaR = LavaPrefab("Lava_R", PlatformType.Lava_R, Vector3.forward);
			lavaL = LavaPrefab("Lava_L", PlatformType.Lava_L, Vector3.right);

			// "default" (the save's initial id) loads the default skin; "gold" has no resource, so the
			// player falls back to its default skin.
			defaultSkin = Skin("DefaultCube", playerMat);
			// Only default, stone and glass are registered under "Cubes/".
			EngineHost.RegisterResource("Cubes/default", defaultSkin);
			EngineHost.RegisterResource("Cubes/stone", Skin("Stone", Mat("Stone", Color.grey)));
			EngineHost.RegisterResource("Cubes/glass", Skin("Glass", Mat("Glass", new Color(.8f, .9f, 1f, .5f))));

			// The burn effect carries a 0.4 s particle system and a 0.3 s Flash animation, each
			// with its own destructor component.
			burn = Child("BurnParticle", null, Vector3.zero, ParticleLayer, typeof(ParticleSystem), typeof(ParticleDestructor));
			burn.GetComponent<ParticleSystem>().duration = 0.4f;
			var flash = Child("Flash", burn.transform, Vector3.zero, ParticleLayer, typeof(Animation));
			flash.GetComponent<Animation>().length = 0.3f;
			flash.AddComponent<AnimationDestructor>();

			wave = Mesh(Child("Wave", null, Vector3.zero, 0, typeof(WaveEffect)), glowMat);

			// A trigger box on GemLayer, 0.5 by 0.6 by 0.5, centred half a unit above the pivot.
			var gemObject = Box(Child("Gem", null, Vector3.zero, GemLayer), new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.6f, 0.5f), true);
			var crystal = Mesh(Child("Crystal", gemObject.transform, new Vector3(0, 0.5f, 0)), Mat("Gem", Color.cyan));
			var gemGlow = Mesh(Child("Glow", gemObject.transform, new Vector3(0, 0.5f, 0), 0, typeof(GlowEffect)), glowMat);
			gemGlow.SetActive(false);
			gem = Set(gemObject.AddComponent<Gem>(), "gemTransform", crystal.transform, "glow", gemGlow.GetComponent<GlowEffect>(), "despawnDelay", 0.5f);

			// Map in Game.cs marks each HighScore's rounded x,z cell with 'B', ahead of gems and
			// terrain.
			bestMarker = Box(Child("BestScoreMarker", null), new Vector3(0, 0.5f, 0), new Vector3(0.6f, 1f, 0.6f), true);
			var best = Child("Text", bestMarker.transform, new Vector3(0, 1.2f, 0)).AddComponent<TextMesh>();
			best.text = "BEST";
			var squares = ListOf(SpriteChild("Glow1", bestMarker.transform), SpriteChild("Glow2", bestMarker.transform), SpriteChild("Glow3", bestMarker.transform));
			squares.ForEach(s => s.gameObject.SetActive(false));
			// "glowSqares" is passed exactly as the HighScore field is spelled; Set would throw on
			// any other spelling.
			Set(bestMarker.AddComponent<HighScore>(), "bestScoreText", best, "glowSqares", squares, "glowMarker", SpriteChild("Marker", bestMarker.transform));

			staticTutorial = TutorialPrefab<StaticTutorialBehaviour>("StaticTutorial");
			var animator = staticTutorial.gameObject.AddComponent<Animator>();
			// Adds a 0.5 s "passed" clip that carries "Hide" to the static tutorial's Animator.
			animator.AddClip("passed", 0.5f, "Hide");
			var prompt = Child("Text", staticTutorial.transform, new Vector3(0, 1.5f, 0)).AddComponent<TextMesh>();
			Set(staticTutorial, "tutorialText", prompt, "tutorialCircle", SpriteChild("Circle", staticTutorial.transform),
				"tutorialCirceFilled", SpriteChild("CircleFilled", staticTutorial.transform));
			dynamicTutorial = TutorialPrefab<DynamicTutorialBehaviour>("DynamicTutorial");
			endTutorial = TutorialPrefab<EndTutorial>("EndTutorial");

			// A 100 by 100 UI prefab with a ring Image. TapMarker later receives it as its only
			// prefab.
			tapEffect = Ui("TapEffect", null, default, new Vector2(100, 100));
			var ring = Ui("Wave", tapEffect.transform).AddComponent<Image>();
			Set(tapEffect.AddComponent<TapEffect>(), "wave", ring);

			// Decorations use solid boxes on EnvironmentLayer. Game.Cell does not classify that
			// layer, so they map as '.'.
			decorations = ListOf(Decoration("Pillar", new Vector3(0.8f, 3f, 0.8f)), Decoration("Block", new Vector3(1.5f, 1f, 1.5f)));

			// Containers: cells "<x><z><type>" with B basic, J jump, R/L lava along z/x (two cells),
			// '!' tutorial row, '*' forced gem; each cell is its own row, in order. Paths run from
			// (0,0) to the far corner, which comes last (its cell sets the size).
			startup = Container("Startup", "00B 01B 02B 03B 04B");
			// A trace: a jump at (3,3), then lava along x covering (4,3) and (5,3), then landing
			// at (6,3). A '!' marks the tutorial rows at (0,0), (0,3), (3,3) and (7,3).
			tutorialStartup = Container("TutorialStartup", "00B! 01B 02B 03B! 13B 23B 33J! 43L 63B 73B! 74B 75B 76B");
			// In JumpZ, the jump at (0,1) is followed by lava along z covering (0,2) and (0,3),
			// and landing at (0,4). JumpX is the same along x.
			containers = ListOf(Container("Single", "00B"), Container("LineZ", "00B 01B 02B"), Container("LineX", "00B 10B 20B"),
				Container("JumpZ", "00B 01J 02R 04B"), Container("JumpX", "00B 10J 20L 40B"),
				Container("Stairs", "00B 10B 11B 21B 22B"), Container("GemRun", "00B 01B* 02B 12B"));

			// Index order: 0 Kill1, 1 Kill2, 2 Jump, 3 Collect1, 4 Collect2, 5 GameStart, 6 Tap, 7
			// Menu, 8 Gameplay. BuildGame's clips[7], clips[8] and its Sfx indices depend on it.
			foreach (var name in new[] { "Kill1", "Kill2", "Jump", "Collect1", "Collect2", "GameStart", "Tap", "Menu", "Gameplay" })
				clips.Add(Clip(name));
		}

		static GameObject Platform<T>(string name, PlatformType type) where T : PlatformBase
		{
			// The trigger box spans y -1.05 to -0.05 and is 0.9 wide. The Base mesh below and the
			// Marker stamp just above the top come next; the stamp starts inactive.
			var g = Box(Mesh(Child(name, null, Vector3.zero, PlatformLayer), routeTop), new Vector3(0, -0.55f, 0), new Vector3(0.9f, 1f, 0.9f), true);
			Mesh(Child("Base", g.transform, new Vector3(0, -1.5f, 0)), routeBottom);
			var marker = Mesh(Child("Marker", g.transform, new Vector3(0, 0.01f, 0)), stampMat);
			marker.SetActive(false);
			Set(g.AddComponent<T>(), "Type", type, "sqareMarker", marker);
			return g;
		}

		static GameObject LavaPrefab(string name, PlatformType type, Vector3 along)
		{
			// For Lava_R, along is (0,0,1): centre (0,-0.55,0.5), size (0.9,1,1.9), covering z
			// from -0.45 to 1.45, which is two cells. The box is solid, so Cell reports '~' there
			// unless a trampoline is also hit.
			var g = Box(Child(name, null, Vector3.zero, LavaLayer), new Vector3(0, -0.55f, 0) + along * 0.5f, new Vector3(0.9f, 1, 0.9f) + along, false);
			var bed = Mesh(Child("Base", g.transform, along * 0.5f + new Vector3(0, -0.5f, 0)), lavaMat);
			var flames = new List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				// Three flames at 0, 0.5 and 1 along the axis, each thin across the direction of
				// travel.
				var f = Mesh(Child("Flame" + i, g.transform, along * (i * 0.5f) + new Vector3(0, -0.1f, 0)), lavaGlow);
				f.transform.localScale = along.x > 0 ? new Vector3(0.6f, 0.4f, 0.1f) : new Vector3(0.1f, 0.4f, 0.6f);
				flames.Add(f.transform);
			}
			Set(g.AddComponent<LavaPlatform>(), "Type", type, "basePlatform", bed.transform, "lavaFlames", flames);
			return g;
		}

		static GameObject Skin(string name, Material m)
		{
			var g = Child(name, null);
			// The skin's mesh is raised half a unit above the skin's pivot.
			Mesh(Child("Mesh", g.transform, new Vector3(0, 0.5f, 0)), m);
			return g;
		}

		/// <summary>
		/// Each tutorial prefab gets a 0.6 by 1 by 0.6 trigger box centred half a unit up.
		/// </summary>
		static T TutorialPrefab<T>(string name) where T : MonoBehaviour =>
			Box(Child(name, null), new Vector3(0, 0.5f, 0), new Vector3(0.6f, 1f, 0.6f), true).AddComponent<T>();

		static GameObject Decoration(string name, Vector3 scale)
		{
			// A unit solid box centred half a unit below the pivot, with a scaled Block beneath it
			// that carries HidePlatform.
			var g = Box(Child(name, null, Vector3.zero, EnvironmentLayer), new Vector3(0, -0.5f, 0), Vector3.one, false);
			var block = Mesh(Child("Block", g.transform, new Vector3(0, -0.5f, 0), EnvironmentLayer, typeof(HidePlatform)), envTop);
			block.transform.localScale = scale;
			Set(g.AddComponent<EnvironmentPlatform>(), "despawnAutomatically", false);
			return g;
		}

		static PlatformContainer Container(string name, string cells)
		{
			var root = Child(name, null);
			var flags = new List<string>();
			int row = 0;
			// Splitting on single spaces means a doubled space yields an empty cell, and cell[2]
			// then throws IndexOutOfRangeException.
			foreach (var cell in cells.Split(' '))
			{
				// Any letter other than J, R or L becomes Basic.
				var type = cell[2] switch { 'J' => PlatformType.Jump, 'R' => PlatformType.Lava_R, 'L' => PlatformType.Lava_L, _ => PlatformType.Basic };
				// Coordinates are single digits, so only 0 to 9 on each axis. Example: "01B*"
				// gives child "2_Basic" at (0,0,1) when it is the second cell.
				var child = Child($"{++row}_{type}", root.transform, new Vector3(cell[0] - '0', 0, cell[1] - '0'));
				// Children carry a plain PlatformBase with only Type set, not a copy of a prefab.
				child.AddComponent<PlatformBase>().Type = type;
				// Whatever follows the third character is kept as flags. For "00B!" that is "!".
				flags.Add(cell.Substring(3));
			}
			var container = root.AddComponent<PlatformContainer>();
			// The editor fills the container through its Reset message.
			container.Reset();
			// Flag i is applied to stageElements[i], so this relies on Reset listing the elements
			// in the same order as the children.
			for (int i = 0; i < flags.Count; i++)
			{
				container.stageElements[i].isTutorial = flags[i].Contains('!');
				container.stageElements[i].forceGem = flags[i].Contains('*');
			}
			return container;
		}

		static void RegisterResources()
		{
			var difficulty = ScriptableObject.CreateInstance<DifficultyConfig>();
			var config = ScriptableObject.CreateInstance<GameConfig>();
			config.name = "GameConfig";
			config.GameName = "CubePath";
			config.GameSceneName = GameSceneName;
			config.CustomConfig = difficulty;
			// The save type is given as an assembly-qualified name string, not as a Type.
			config.SaveType = typeof(ZenBoxSaveData).AssemblyQualifiedName;
			config.ContinueIcon = new Sprite { name = "ContinueIcon" };
			config.ContinueBackgroundColor = new Color(1f, .6f, .1f);
			config.EconomyConfig = new GameEconomyConfig
			{
				SoftCurrencyIcon = new Sprite { name = "Gem" },
				SoftCurrencyShopItems = ListOf(Pack("gems_small", 100, "0.99"), Pack("gems_medium", 550, "4.99"), Pack("gems_large", 1200, "9.99")),
			};
			// Cube ids match the "Cubes/" resources except gold. ColorSets ids match the colorSets
			// ids plus "default".
			config.VanityItems = ListOf(new VanityCategory { Category = "Cubes", ItemIds = ListOf("default", "stone", "glass", "gold") },
				new VanityCategory { Category = "ColorSets", ItemIds = ListOf("default", "red", "blue", "green") });
			// Registered under the "Configs/" paths, as the two configs are named.
			EngineHost.RegisterResource("Configs/GameConfig", config);
			var interstitial = ScriptableObject.CreateInstance<InterstitialConfig>();
			// The continue button stays 5 s, the bottom-button fraction is 0.3, and the currency
			// ad value is 25.
			interstitial.ContinueButtonVisibleTime = 5;
			interstitial.PercentOfContinueTimeBeforeBottomButtonsShow = 0.3f;
			interstitial.CurrencyAdValue = 25;
			EngineHost.RegisterResource("Configs/InterstitialConfig", interstitial);
			EngineHost.RegisterResource("Sounds/OpenGame", Clip("OpenGame"));
			// Runs last, after the configs are registered, and passes the same font used for scene
			// labels.
			WindowPrefabs.Register(font);
		}

		static SoftCurrencyShopItem Pack(string id, int amount, string price) =>
			new SoftCurrencyShopItem { Id = id, Amount = amount, Price = price };

		// ---- scenes ----

		/// <summary>
		/// Hub: the splash (kept across the first load, hidden by it) and a PLAY button that
		/// opens the game scene; the leaderboards window is opened by Start through the windows module.
		/// </summary>
		static void BuildHub()
		{
			// Sorting order 200 puts the splash above every other canvas here. DontDestroyOnLoad
			// keeps it across the load into the game scene.
			var splash = CanvasRoot("Splash", 200);
			Object.DontDestroyOnLoad(splash);
			var logo = Ui("Logo", splash.transform);
			Label(logo, "CubePath");
			var animator = logo.AddComponent<Animator>();
			animator.AddClip("Hide", 0.5f, "OnAnimationEnded");
			Set(logo.AddComponent<HubSplashScene>(), "animator", animator);
			// The Menu canvas at sorting order 0 holds a 600 by 120 PLAY button, 600 units below
			// centre.
			var play = Ui("Play", CanvasRoot("Menu", 0).transform, new Vector2(0, -600), new Vector2(600, 120)).AddComponent<Button>();
			Label(play.gameObject, "PLAY");
			// Click("play") or a press lands here and opens the game scene through the framework's
			// scenes module.
			play.onClick.AddListener(HInternal.Scenes.OpenGameScene);
		}

		static void BuildGame()
		{
			// The offset's length is sqrt(12.25² + 10² + 12.25²) = sqrt(400.125), about 20. With
			// rotation (30,45,0) and an orthographic size of 5, the camera looks at the cube from
			// behind-left.
			var camera = Child("Main Camera", null, new Vector3(-12.25f, 10f, -12.25f), 0, typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.rotation = Quaternion.Euler(30, 45, 0);
			var cam = camera.GetComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			// Isometric view from behind-left: the offset is 20 units back along the view direction.
			Set(camera.AddComponent<CameraFollowBehaviour>(), "camers", ListOf(cam), "offset", new Vector3(-12.25f, 10f, -12.25f));

			var sound = Child("Sound", null);
			var menu = Child("MenuMusic", sound.transform, Vector3.zero, 0, typeof(AudioSource)).GetComponent<AudioSource>();
			var gameplay = Child("GameplayMusic", sound.transform, Vector3.zero, 0, typeof(AudioSource)).GetComponent<AudioSource>();
			// clips[7] is Menu. Both music sources loop, and gameplay gets clips[8] through Set.
			menu.clip = clips[7];
			menu.loop = gameplay.loop = true;
			Set(sound.AddComponent<Sound>(), "menuMusicSource", menu, "gameplayMusicSource", gameplay, "gameplayMusicFadeTime", 0.5f,
				"gameplayAudioClip", clips[8], "audioBpm", 120f, "sounds", ListOf(
					Sfx(SoundType.Kill, true, 0, 1), Sfx(SoundType.Jump, false, 2), Sfx(SoundType.Collect, false, 3, 4),
					Sfx(SoundType.GameStart, false, 5), Sfx(SoundType.PlayerTap, false, 6)));
			// SoundType.TutorialTap has no clips: playing it plays nothing.

			Child("GamestateController", null).AddComponent<GamestateController>();

			// Created here but wired at the end, once the player, both generators and the tap
			// marker exist.
			var master = Child("GameMaster", null).AddComponent<GameMaster>();
			// Before the input canvas: roots are torn down in creation order, and the tap marker
			// unsubscribes from the input controller when it goes.
			var taps = CanvasRoot("TapCanvas", 20);
			var tapMarker = Set(taps.AddComponent<TapMarker>(), "prefabs", ListOf(tapEffect));
			var input = CanvasRoot("InputCanvas", 0);
			// A clear Image covering the whole input canvas, given zero size under the Ui
			// convention. InputController goes on that same child.
			Ui("Input", input.transform).AddComponent<Image>().color = Color.clear;
			input.transform.GetChild(0).gameObject.AddComponent<InputController>();

			// Field names are passed exactly as BackgroundController spells them. The palettes
			// list is the same instance built in BuildAssets.
			Set(Child("Background", null).AddComponent<BackgroundController>(), "skyboxDefault", skyMat, "envirionmentTopMaterial", envTop,
				"envirionmentBottoMaterial", envBottom, "routeBottomMaterial", routeBottom, "routeTopMaterial", routeTop, "lavaMaterial", lavaMat,
				"lavaGlow", lavaGlow, "stampMaterial", stampMat, "backgroundColors", palettes);

			// A solid 0.8 box centred on the pivot. With the pivot on a platform's top at y 0, it
			// reaches down to -0.4, into the platform's trigger, whose top is at -0.05.
			var playerObject = Box(Child("Player", null, Vector3.zero, PlayerLayer), Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), false);
			playerObject.tag = "Player";
			var glow = Mesh(Child("Glow", playerObject.transform, Vector3.zero, PlayerLayer), glowMat);
			var trails = Mesh(Child("Trails", playerObject.transform, Vector3.zero, PlayerLayer), trailsMat);
			// The "default" colour set is white. It is given separately from the three vanity
			// colour sets.
			var player = Set(playerObject.AddComponent<PlayerBehaviour>(), "defaultSet", Colours("default", Color.white), "colorSets", colorSets,
				"playerMaterial", playerMat, "glowMaterial", glowMat, "trailsMaterial", trailsMat, "glow", glow, "defaultSkin", defaultSkin,
				"burnParticle", burn, "trails", trails);

			// The prefab order is basic, jump, Lava_R, Lava_L.
			var levels = Set(Child("LevelGenerator", null).AddComponent<LevelGenerator>(), "prefabs", ListOf(basic, jump, lavaR, lavaL),
				"tutorialStartupPlatform", tutorialStartup, "startupPlatform", startup, "staticTutorial", staticTutorial,
				"dynamicTutorial", dynamicTutorial, "endTutorial", endTutorial, "platforms", containers, "waveEffect", wave,
				"gemPrefab", gem, "highScore", bestMarker);
			var environment = Set(Child("EnvironmentGenerator", null).AddComponent<EnvironmentGenerator>(), "prefabs", decorations, "shouldSpawn", true);

			// Sorting order 10 puts the tutorial texts above InputCanvas and below TapCanvas and
			// the splash.
			var tutorialCanvas = CanvasRoot("TutorialCanvas", 10);
			var panel = Ui("Panel", tutorialCanvas.transform, new Vector2(0, 500), new Vector2(900, 200));
			var info = Label(Ui("Info", panel.transform), "");
			var finished = Label(Ui("Finished", tutorialCanvas.transform, new Vector2(0, 300), new Vector2(900, 150)), "");
			Set(tutorialCanvas.AddComponent<DynamicTutorialUI>(), "panel", panel, "tutorialInfo", info, "tutorialEndText", finished);

			// Wired last, once everything it references exists.
			Set(master, "uiFont", font, "player", player, "levelGenerator", levels, "environmentGenerator", environment, "tapMarker", tapMarker);
			Child("ConsoleManager", null, Vector3.zero, 0, typeof(ConsoleManager));
			Child("Analytics", null, Vector3.zero, 0, typeof(ZenBoxAnalyticsController));
			Child("ScreenShot", null, Vector3.zero, 0, typeof(ScreenShot));
		}

		/// <summary>
		/// Each index selects from clips by the order set in BuildPrefabs. Every sound plays at
		/// volume 1.
		/// </summary>
		static SoundClip Sfx(SoundType type, bool random, params int[] indices)
		{
			var s = new SoundClip { type = type, randomize = random, volume = 1f, clips = new List<AudioClip>() };
			foreach (var i in indices) s.clips.Add(clips[i]);
			return s;
		}
	}
}
