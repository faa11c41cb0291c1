using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// The in-game HUD: score text and pause button (canvas order 10), and the start screen, a
	/// full-screen "TAP TO PLAY" on its own canvas (order 50). They are scene objects, so the game
	/// scene builds them again with each Create.
	/// </summary>
	public class GameplayInterfaceModule
	{
		const int HUD_SORTING_ORDER = 10;
		const int START_SCREEN_SORTING_ORDER = 50;

		Text scoreText;
		GameObject startScreen;

		/// <summary>
		/// The last score shown (the result window reads it).
		/// </summary>
		public long Score { get; private set; }

		public void Create(Font font)
		{
			Score = 0;

			GameObject hud = Canvas("HUD", HUD_SORTING_ORDER);
			scoreText = Label(hud.transform, "Score", "0", font, new Vector2(0f, 800f), new Vector2(400f, 150f));

			GameObject pause = Element("PauseButton", hud.transform, new Vector2(420f, 850f), new Vector2(200f, 120f));
			Button button = pause.AddComponent<Button>();
			Label(pause.transform, "Label", "PAUSE", font, Vector2.zero, Vector2.zero);
			PauseButton pauseButton = pause.AddComponent<PauseButton>();
			button.onClick.AddListener(pauseButton.PauseGame);

			startScreen = Canvas("StartScreen", START_SCREEN_SORTING_ORDER);
			startScreen.AddComponent<StartScreen>();
			Label(startScreen.transform, "Label", "TAP TO PLAY", font, new Vector2(0f, -500f), new Vector2(800f, 150f));
			startScreen.SetActive(false);
		}

		public void UpdateScore(long score)
		{
			Score = score;
			scoreText.text = score.ToString();
		}

		public void ShowStartScreen()
		{
			startScreen.SetActive(true);
		}

		static GameObject Canvas(string name, int sortingOrder)
		{
			GameObject root = new GameObject(name, typeof(RectTransform));
			root.AddComponent<Canvas>().sortingOrder = sortingOrder;
			return root;
		}

		static GameObject Element(string name, Transform parent, Vector2 position, Vector2 size)
		{
			GameObject element = new GameObject(name, typeof(RectTransform));
			RectTransform rect = element.GetComponent<RectTransform>();
			rect.SetParent(parent);
			rect.anchoredPosition = position;
			rect.sizeDelta = size;
			return element;
		}

		static Text Label(Transform parent, string name, string value, Font font, Vector2 position, Vector2 size)
		{
			Text text = Element(name, parent, position, size).AddComponent<Text>();
			text.font = font;
			text.text = value;
			return text;
		}
	}
}
