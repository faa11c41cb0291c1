/*
 * Routes soft currency, best score and cosmetic choices between the player and the HCommon shop,
 * save and leaderboard services. Gamestate fetches the save data from HCommon.Save on each access.
 * TrySetBestScore writes that data back through Save and posts the new score. Item clicks from the
 * vanity window, subscribed in Start, set the chosen cube or color on the save data and apply it
 * to the player. SetCurrentItems reapplies the stored pair.
 */
using UnityEngine;
using H.Common;
using BravoVio.ZenBox.Saves;
using BravoVio.ZenBox.Utilities;
using BravoVio.ZenBox.Core;

namespace BravoVio.ZenBox.Configs
{
	public class GamestateController : ZenBoxSingleton<GamestateController>
	{
		public ZenBoxSaveData Gamestate => HCommon.Save.GetGameSave<ZenBoxSaveData>();

		[SerializeField]
		private GameObject defaultSkin;
		bool isQuitting;


		private void Start()
		{
			HCommon.Windows.OnVanityItemButtonClick += OnChooseItem;
		}

		public long GetSoftCurrency()
		{
			return HCommon.Shop.GetSoftCurrency();
		}

		public bool TryAddSoftCurrency(long amount)
		{
			return HCommon.Shop.TryAddSoftCurrency(amount);
		}

		public bool TryConsumeSoftCurrency(int amount)
		{
			bool success = HCommon.Shop.TryRemoveSoftCurrency(amount);

			// A failed charge opens the in-game shop before returning false.
			if (!success)
			{
				HCommon.Windows.OpenInGameShop();
			}

			return success;
		}

		/// <summary>
		/// Sets Score as the new best score if the passed score is greater than the stored one
		/// </summary>
		/// <returns>"true" if the stored best score is updated</returns>
		public bool TrySetBestScore(long score)
		{
			ZenBoxSaveData gamestate = Gamestate;

			// The comparison is strict, so an equal score leaves the stored best and the
			// leaderboard untouched.
			if (score > gamestate.GetBestScore())
			{
                gamestate.SetBestScore(score, true);
                Save(gamestate);

				HCommon.Leaderboards.SetScoreDefault(score);
				return true;
			}

			return false;
		}

		void OnChooseItem(string itemCategory, string itemId)
		{
			if (itemCategory == Gamestate.CUBE_CATEGORY)
			{
				Gamestate.SetCurrentCube(itemId);
				// The skin prefab is loaded by item id from a Cubes folder under Resources; the
				// as-cast yields null when the asset is not a GameObject.
				var skin = Resources.Load($"Cubes/{itemId}") as GameObject;
                GameMaster.Player.SetPlayerSkin(skin);
            }
			else if (itemCategory == Gamestate.COLOR_CATEGORY)
			{
                Gamestate.SetCurrentColor(itemId);
                GameMaster.Player.SetPlayerColor(itemId);
			}
		}

		public void SetCurrentItems()
		{
			var skin = Resources.Load($"Cubes/{Gamestate.CurrentSkin}") as GameObject;
			GameMaster.Player.SetPlayerSkin(skin);
			GameMaster.Player.SetPlayerColor(Gamestate.CurrentColor);
		}

		public void Save(ZenBoxSaveData gamestate)
		{
			HCommon.Save.SaveGame<ZenBoxSaveData>(gamestate, false);
		}

		private void OnApplicationQuit()
		{
			isQuitting = true;
		}

		private void OnDestroy()
		{
			// The handler is removed only outside application quit; Unity calls OnApplicationQuit
			// before OnDestroy, so the flag is already set on quit.
			if (!isQuitting)
			{
				HCommon.Windows.OnVanityItemButtonClick -= OnChooseItem;
			}
		}
	}
}
