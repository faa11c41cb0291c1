/*
 * Rebuilds the customization list from the game config on every show and keeps three parallel
 * lists, items, labels and names, whose entries share one index per button. Labels are built only
 * after all items are known, because deciding whether an id needs its category prefix needs the
 * full list. Save must be set before the window shows, since the marks read it.
 */
using System.Collections.Generic;
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// Lists the game's vanity items as buttons (label = item id, or "Category/id" for an id found in
	/// several categories; "* " marks the selected ones).
	/// A click raises WindowsModule.OnVanityItemButtonClick, saves, and refreshes the marks.
	/// </summary>
	public class WindowCustomization : WindowFromPoint
	{
		[SerializeField] Transform itemsContent;
		[SerializeField] GameObject itemButtonPrefab;

		readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
		readonly List<Text> labels = new List<Text>();
		readonly List<string> names = new List<string>();

		/// <summary>
		/// The save whose selections are marked.
		/// </summary>
		public GameSaveData Save { get; set; }

		protected override void OnShow()
		{
			base.OnShow();
			while (itemsContent.childCount > 0)
			{
				Transform old = itemsContent.GetChild(0);
				// Destroy is deferred to the end of the frame, so detaching first is what lowers
				// childCount and lets the loop end.
				old.SetParent(null);
				Object.Destroy(old.gameObject);
			}
			items.Clear();
			labels.Clear();
			foreach (var category in HCommon.Config.GetGameConfig().VanityItems)
			{
				foreach (string id in category.ItemIds)
				{
					var item = new KeyValuePair<string, string>(category.Category, id);
					GameObject button = Object.Instantiate(itemButtonPrefab, itemsContent);
					button.GetComponent<Button>().onClick.AddListener(() => Select(item));
					items.Add(item);
					labels.Add(button.GetComponentInChildren<Text>());
				}
			}
			names.Clear();
			foreach (var item in items)
			{
				// For example, "hat" under both Heads and Pets becomes "Heads/hat" and "Pets/hat".
				bool shared = items.FindAll(other => other.Value == item.Value).Count > 1;
				names.Add(shared ? item.Key + "/" + item.Value : item.Value);
			}
			RefreshMarks();
		}

		void Select(KeyValuePair<string, string> item)
		{
			HCommon.Windows.RaiseVanityItemButtonClick(item.Key, item.Value);
			HCommon.Save.SaveGame(HCommon.Save.GetGameSave<GameSaveData>(), false);
			RefreshMarks();
		}

		void RefreshMarks()
		{
			Dictionary<string, List<string>> selected = Save.GetSelectedVanityItems();
			for (int i = 0; i < items.Count; i++)
			{
				List<string> ids;
				// A category missing from the selections leaves the item unmarked.
				bool marked = selected.TryGetValue(items[i].Key, out ids) && ids.Contains(items[i].Value);
				labels[i].text = (marked ? "* " : "") + names[i];
			}
		}
	}
}
