using System;
using System.Collections.Generic;
using H.Common;
using H.Framework.Windows;
using UnityEngine;
using Object = UnityEngine.Object;

namespace H.Internal.Windows
{
	/// <summary>
	/// Opens the framework windows. Each is loaded once from Resources "Windows/&lt;WindowType&gt;",
	/// instantiated under a persistent canvas (sorting order 100) and reused afterwards.
	/// </summary>
	public class WindowsModule
	{
		const int CANVAS_SORTING_ORDER = 100;

		readonly Dictionary<WindowType, WindowFromPoint> windows = new Dictionary<WindowType, WindowFromPoint>();
		Transform root;

		public event Action<string, string> OnVanityItemButtonClick;

		public void OpenPause()
		{
			Open(WindowType.InGamePause);
		}

		public void OpenInGameShop()
		{
			Open(WindowType.InGameCurrencyShop);
		}

		public void OpenAbout()
		{
			Open(WindowType.About);
		}

		public void OpenCustomization(GameSaveData save)
		{
			WindowCustomization window = Get<WindowCustomization>(WindowType.Customization);
			window.Save = save;
			Show(window);
		}

		/// <summary>
		/// Opens the result window; its OnShow reads the score, best and wallet again.
		/// </summary>
		public void OpenResult()
		{
			Open(WindowType.InGameResult);
		}

		public void OpenLeaderboards()
		{
			Open(WindowType.Leaderboards);
		}

		public void OpenSettings()
		{
			Open(WindowType.Settings);
		}

		/// <summary>
		/// The open, active window of type T, or null.
		/// </summary>
		public T GetWindow<T>() where T : WindowFromPoint
		{
			foreach (WindowFromPoint window in windows.Values)
			{
				T typed = window as T;
				if (typed != null && typed.IsOpen && typed.gameObject.activeInHierarchy) return typed;
			}
			return null;
		}

		public void CloseAll()
		{
			foreach (WindowFromPoint window in windows.Values)
			{
				window.Hide();
			}
		}

		/// <summary>
		/// Raised by the customization window's item buttons.
		/// </summary>
		public void RaiseVanityItemButtonClick(string category, string itemId)
		{
			OnVanityItemButtonClick?.Invoke(category, itemId);
		}

		void Open(WindowType type)
		{
			Show(Get<WindowFromPoint>(type));
		}

		void Show(WindowFromPoint window)
		{
			if (window.IsOpen && window.gameObject.activeSelf) return;
			// The newest window goes on top of the others (last child of the canvas).
			Transform t = window.transform;
			if (Root.GetChild(Root.childCount - 1) != t)
			{
				t.SetParent(null, false);
				t.SetParent(Root, false);
			}
			window.Show();
		}

		T Get<T>(WindowType type) where T : WindowFromPoint
		{
			WindowFromPoint window;
			if (windows.TryGetValue(type, out window)) return window as T;

			GameObject prefab = Resources.Load<GameObject>("Windows/" + type);
			GameObject instance = Object.Instantiate(prefab, Root);
			window = instance.GetComponent<WindowFromPoint>();
			windows[type] = window;
			return window as T;
		}

		Transform Root
		{
			get
			{
				if (root == null)
				{
					GameObject canvasObject = new GameObject("HWindows", typeof(RectTransform));
					canvasObject.AddComponent<Canvas>().sortingOrder = CANVAS_SORTING_ORDER;
					Object.DontDestroyOnLoad(canvasObject);
					root = canvasObject.transform;
				}
				return root;
			}
		}
	}
}
