/*
 * Builds seven framework window prefabs entirely in code and registers each one as a resource
 * named "Windows/" plus its WindowType name. Register stores the font first, because every Text
 * call reads it, and then runs every builder inside the EngineHost.Assets scope. Each builder
 * combines the small helpers at the bottom (Window, Scroll, Button, Text, Ui) and uses Set to fill
 * the window components' fields by name, each name followed by its value. Buttons are not wired
 * here: a ClickHook on the button keeps a target and a method name and resolves them when the
 * instance wakes. StackLayout and CountdownText are runtime components placed on the built
 * objects.
 */
using System;
using System.Reflection;
using H.Framework;
using H.Framework.Interstitial;
using H.Framework.Windows;
using H.Internal.Windows;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using UnityEngine;
using UnityEngine.UI;

using static GameHost.Game;

namespace GameHost
{
	/// <summary>
	/// Builds the framework's window prefabs in code and registers them as Resources
	/// "Windows/&lt;WindowType&gt;". Buttons are wired on each instance by a ClickHook.
	/// </summary>
	public static class WindowPrefabs
	{
		/// <summary>
		/// Shared by every Text call; it stays null until Register runs, so a builder called
		/// earlier would give its labels no font.
		/// </summary>
		static Font font;

		public static void Register(Font uiFont)
		{
			font = uiFont;
			using (EngineHost.Assets())
			{
				Add(WindowType.InGameResult, Result());
				Add(WindowType.InGamePause, Pause());
				Add(WindowType.Settings, Settings());
				Add(WindowType.About, About());
				Add(WindowType.Leaderboards, Leaderboards());
				Add(WindowType.InGameCurrencyShop, Shop());
				Add(WindowType.Customization, Customization());
			}
		}

		static void Add(WindowType type, GameObject window)
		{
			// The enum name is used in the path, so WindowType.Settings becomes
			// "Windows/Settings".
			EngineHost.RegisterResource("Windows/" + type, window);
		}

		static GameObject Result()
		{
			var window = Window<WindowResult>("Result", "GAME OVER", false);
			var t = window.transform;
			// Full-screen tap area behind the other buttons.
			var restartOnTap = Button(t, "TAP TO RESTART", 0, window, "Restart");
			restartOnTap.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			// The label is moved far down to y -850, so the restart hint sits below the other
			// buttons.
			restartOnTap.GetComponentInChildren<Text>().GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -850);
			Set(window, "scoreText", Text(t, "Score", "0", 600));
			Set(window, "bestScoreText", Text(t, "Best", "0", 500));
			Set(window, "walletText", Text(t, "Wallet", "0", 400));

			// A null target makes Button skip the ClickHook, so the hook can target the
			// ContinueButton component added next instead of the window.
			var continueButton = Button(t, "CONTINUE", 230, null, null);
			var cb = continueButton.gameObject.AddComponent<ContinueButton>();
			Hook(continueButton, cb, "Continue");
			// CountdownText reads this image's fillAmount to work out the seconds left.
			var fill = Ui("Fill", continueButton.transform, Vector2.zero, Vector2.zero).AddComponent<Image>();
			// Beside the button (texts inside buttons are labels); shown while the button is.
			var countdown = Text(t, "Countdown", "", 320);
			// Hidden in the prefab; CountdownText's OnEnable and OnDisable show and hide it
			// together with the continue button.
			countdown.gameObject.SetActive(false);
			var counter = continueButton.gameObject.AddComponent<CountdownText>();
			counter.fill = fill;
			counter.text = countdown;
			Set(cb, "fillInImage", fill, "continueBorders", new[] { continueButton.gameObject.AddComponent<Image>() },
				"continueIcon", Ui("Icon", continueButton.transform, new Vector2(-250, 0), new Vector2(80, 80)).AddComponent<Image>());

			// The "+0" label becomes the ad button's currencyText, and the button itself is wired
			// to CurrencyAdButton.OnClick.
			var currencyAd = Button(t, "+0", 100, null, null);
			var cab = currencyAd.gameObject.AddComponent<CurrencyAdButton>();
			Hook(currencyAd, cab, "OnClick");
			Set(cab, "currencyText", currencyAd.GetComponentInChildren<Text>(), "windowResult", window,
				"currencyImage", Ui("Icon", currencyAd.transform, new Vector2(-250, 0), new Vector2(80, 80)).AddComponent<Image>());

			var share = Ui("Share", t, new Vector2(0, -650), new Vector2(600, 120));
			// A holder for the restart, customize and leaderboards buttons at y -150, -300 and
			// -450, so they can be shown or hidden as one group.
			var bottom = Ui("BottomButtons", t, Vector2.zero, Vector2.zero);
			Button(bottom.transform, "RESTART", -150, window, "Restart");
			var customize = Button(bottom.transform, "CUSTOMIZE", -300, null, null);
			Hook(customize, customize.gameObject.AddComponent<CustomizationOpeningButton>(), "OpenCustomization");
			Button(bottom.transform, "LEADERBOARDS", -450, window, "OpenLeaderboards");
			Set(cb, "shareButton", share, "currencyAdButton", currencyAd.gameObject, "bottomButtons", bottom,
				"restartOnTap", restartOnTap.gameObject);

			// Made without a parent, so the effect is a standalone object that the window gets as
			// its currencyAnimationPrefab.
			var effect = Ui("CurrencyAddAnimation", null, new Vector2(0, 350), new Vector2(300, 100));
			Set(effect.AddComponent<AddCurrencyAnimation>(), "icon", effect.AddComponent<Image>(),
				"amountText", Text(effect.transform, "Amount", "", 0));
			Set(window, "continueButton", continueButton.gameObject, "currencyAdButton", currencyAd.gameObject,
				"shareButton", share, "currencyAnimationPrefab", effect);
			// Turned on by the window when it shows.
			continueButton.gameObject.SetActive(false);
			currencyAd.gameObject.SetActive(false);
			share.SetActive(false);
			return window.gameObject;
		}

		static GameObject Pause()
		{
			var window = Window<WindowPause>("Pause", "PAUSED", false);
			Button(window.transform, "RESUME", 100, window, "Resume");
			Button(window.transform, "SETTINGS", -100, window, "OpenSettings");
			return window.gameObject;
		}

		static GameObject Settings()
		{
			var window = Window<WindowSettings>("Settings", "SETTINGS", true);
			Button(window.transform, "SUPPORT", 100, window, "OpenSupportContact");
			Button(window.transform, "ABOUT", -100, window, "OpenAbout");
			return window.gameObject;
		}

		static GameObject About()
		{
			var window = Window<WindowAbout>("About", "ABOUT", true);
			Text(window.transform, "Info", "A game by the studio. Framework H.", 300);
			return window.gameObject;
		}

		static GameObject Leaderboards()
		{
			var window = Window<WindowLeaderboards>("Leaderboards", "LEADERBOARDS", true);
			var t = window.transform;
			var offline = Ui("Offline", t, new Vector2(0, 0), new Vector2(600, 120));
			Text(offline.transform, "Label", "OFFLINE", 0);
			offline.SetActive(false);
			Set(window, "playerScoreField", Text(t, "Best", "0", 550), "listContent", Scroll(t),
				"offlineInfoImage", offline.AddComponent<Image>(), "normalScoreNodePrefab", Row(false),
				"playerScoreNodePrefab", Row(true));
			Button(t, "PLAY", -600, window, "StartGame");
			return window.gameObject;
		}

		static GameObject Row(bool player)
		{
			// A row has columns at x -350 (rank), -50 (name) and 300 (score); the player's row
			// also gets a "YOU" text at x 420.
			var row = Ui(player ? "PlayerRow" : "Row", null, Vector2.zero, new Vector2(900, 100));
			var rank = Text(row.transform, "Rank", "", 0, -350);
			var name = Text(row.transform, "Name", "", 0, -50);
			var score = Text(row.transform, "Score", "", 0, 300);
			if (player) Text(row.transform, "You", "YOU", 0, 420);
			Set(row.AddComponent<ScoreNodeView>(), "rankText", rank, "nameText", name, "scoreText", score);
			return row;
		}

		static GameObject Shop()
		{
			var window = Window<WindowSoftCurrencyShop>("Shop", "SHOP", true);
			var content = Scroll(window.transform);
			// Scroll returns the content child, so its parent is the view that holds the
			// ScrollRect.
			Set(window, "packsScroll", content.parent.GetComponent<ScrollRect>(), "topCurrencyPackPrefab", Pack(true),
				"currencyPackPrefab", Pack(false), "currencyIcon",
				Ui("Icon", window.transform, new Vector2(0, 550), new Vector2(100, 100)).AddComponent<Image>());
			return window.gameObject;
		}

		static GameObject Pack(bool top)
		{
			// An empty label names the object "Button"; its first child Text is the label, so
			// GetComponentInChildren finds that label (the amount) before the later Price text.
			var pack = Button(null, "", 0, null, null);
			pack.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 120);
			var price = Text(pack.transform, "Price", "", 0, 300);
			if (top) Text(pack.transform, "Top", "BEST", 0, -350);
			Set(pack.gameObject.AddComponent<SoftCurrencyPackButton>(), "amountText", pack.GetComponentInChildren<Text>(),
				"priceText", price);
			return pack.gameObject;
		}

		static GameObject Customization()
		{
			var window = Window<WindowCustomization>("Customization", "CUSTOMIZE", true);
			// The item button prefab has no label and no click hook.
			Set(window, "itemsContent", Scroll(window.transform), "itemButtonPrefab", Button(null, "", 0, null, null).gameObject);
			return window.gameObject;
		}

		// ---- building blocks ----

		/// <summary>
		/// A full-screen window root with a title text and, if asked, a CLOSE button.
		/// </summary>
		static T Window<T>(string name, string title, bool close) where T : WindowFromPoint
		{
			var root = Ui(name, null, Vector2.zero, Vector2.zero);
			var window = root.AddComponent<T>();
			Text(root.transform, "Title", title, 750);
			// No target is given, so the close button gets no ClickHook here.
			if (close) Set(window, "closeButton", Button(root.transform, "CLOSE", -750, null, null));
			return window;
		}

		/// <summary>
		/// A scroll view (900 x 800 at the centre); returns its content.
		/// </summary>
		static RectTransform Scroll(Transform parent)
		{
			var view = Ui("Scroll", parent, new Vector2(0, 0), new Vector2(900, 900));
			var content = Ui("Content", view.transform, Vector2.zero, Vector2.zero).GetComponent<RectTransform>();
			// StackLayout places the rows, packs or items instantiated under this content.
			content.gameObject.AddComponent<StackLayout>();
			view.AddComponent<ScrollRect>().content = content;
			return content;
		}

		/// <summary>
		/// A 600 x 120 button with a child label; a click calls target.method (when given).
		/// </summary>
		static Button Button(Transform parent, string label, float y, Component target, string method)
		{
			// An empty label falls back to the name "Button", as in Button(null, "", 0, null,
			// null).
			var button = Ui(label.Length > 0 ? label : "Button", parent, new Vector2(0, y), new Vector2(600, 120)).AddComponent<Button>();
			Text(button.transform, "Label", label, 0);
			// With a null target no hook is added; callers that need a different target call Hook
			// themselves.
			if (target != null) Hook(button, target, method);
			return button;
		}

		static void Hook(Button button, Component target, string method)
		{
			// The target and method are only stored here; the listener is added in ClickHook.Awake
			// on each instance.
			var hook = button.gameObject.AddComponent<ClickHook>();
			hook.target = target;
			hook.method = method;
		}

		static Text Text(Transform parent, string name, string value, float y, float x = 0)
		{
			var text = Ui(name, parent, new Vector2(x, y), new Vector2(600, 100)).AddComponent<Text>();
			text.font = font;
			text.text = value;
			return text;
		}
	}

	/// <summary>
	/// Adds its Button's click listener on the instance: calls a public method by name.
	/// </summary>
	public class ClickHook : MonoBehaviour
	{
		public Component target;
		public string method;

		void Awake()
		{
			// GetMethod finds a public method by name and Invoke passes no arguments, so the
			// method must take no parameters; if no such public method exists, GetMethod returns
			// null and the click throws.
			GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, null));
		}
	}

	/// <summary>
	/// Stacks its children top-down, 130 px apart (rows, packs and items are instantiated).
	/// </summary>
	public class StackLayout : MonoBehaviour
	{
		/// <summary>
		/// Runs every frame, so children added at any time are placed: child 0 at y 380, child 1 at
		/// 250, child 3 at -10.
		/// </summary>
		void Update()
		{
			var rect = GetComponent<RectTransform>();
			for (int i = 0; i < rect.childCount; i++)
			{
				var child = rect.GetChild(i) as RectTransform;
				// Children that have no RectTransform are left where they are.
				if (child != null) child.anchoredPosition = new Vector2(0, 380 - 130 * i);
			}
		}
	}

	/// <summary>
	/// Shows the continue countdown's seconds left (from its fill) while its button is active.
	/// </summary>
	public class CountdownText : MonoBehaviour
	{
		public Image fill;
		public Text text;

		/// <summary>
		/// The component sits on the continue button, so the countdown text shows and hides with
		/// that button.
		/// </summary>
		void OnEnable() => text.gameObject.SetActive(true);
		void OnDisable() => text.gameObject.SetActive(false);

		void Update()
		{
			var config = HFramework.Config.GetConfig<InterstitialConfig>();
			// For example, a fillAmount of 0.42 and a ContinueButtonVisibleTime of 5 give 2.1,
			// which rounds up to "3"; with no config the text is empty.
			text.text = config == null ? "" : Mathf.CeilToInt(fill.fillAmount * config.ContinueButtonVisibleTime).ToString();
		}
	}
}
