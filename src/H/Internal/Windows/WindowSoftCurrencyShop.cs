/*
 * Soft-currency shop: lists the soft-currency items sorted by amount, one pack button per item,
 * and shows the soft-currency icon.
 */
using System.Linq;
using H.Common;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class WindowSoftCurrencyShop : WindowShop
	{
		[SerializeField] private Image currencyIcon;

		protected override void OnShow()
		{
			// The base call clears and refills the pack list before the icon is set.
			base.OnShow();
			
			var config = HCommon.Config.GetGameConfig().EconomyConfig;
			currencyIcon.sprite = config.SoftCurrencyIcon;

		}

		protected override void UpdatePacksList()
		{
			var shopItems =
				HCommon.Shop.GetSoftCurrencyShopItems().OrderBy(q => q.Amount);


			RectTransform packsContent = packsScroll.content;
			// Example: amounts 500, 100 and 1000 are shown as 100, 500, 1000, and only the 100
			// pack uses the top prefab; an empty list adds nothing.
			bool isTopPack = true;
			foreach (SoftCurrencyShopItem shopItem in shopItems)
			{
				GameObject currencyPack = Object.Instantiate(isTopPack ? topCurrencyPackPrefab : currencyPackPrefab, 
					packsContent);
				isTopPack = false;

				SoftCurrencyPackButton softCurrencyPackButton = currencyPack.GetComponent<SoftCurrencyPackButton>();
				softCurrencyPackButton.Prepare(shopItem);
			}
		}
	}
}
