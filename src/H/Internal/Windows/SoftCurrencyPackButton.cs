using H.Common;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// A shop pack: shows its amount and price; a click buys it.
	/// </summary>
	public class SoftCurrencyPackButton : MonoBehaviour
	{
		[SerializeField] Text amountText;
		[SerializeField] Text priceText;

		SoftCurrencyShopItem item;

		public void Prepare(SoftCurrencyShopItem shopItem)
		{
			item = shopItem;
			amountText.text = shopItem.Amount.ToString();
			priceText.text = shopItem.Price;
			Button button = GetComponent<Button>();
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(Buy);
		}

		public void Buy()
		{
			HCommon.Shop.Buy(item);
		}
	}
}
