using System.Collections.Generic;
using H.Framework.Config;
using Services;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// Soft-currency wallet (kept in PlayerPrefs) and the soft-currency packs sold through the store.
    /// </summary>
    public class ShopModule
    {
        const string WALLET_KEY = "SoftCurrency";

        public long GetSoftCurrency()
        {
            return long.Parse(PlayerPrefs.GetString(WALLET_KEY, "0"));
        }

        void SetSoftCurrency(long amount)
        {
            PlayerPrefs.SetString(WALLET_KEY, amount.ToString());
            PlayerPrefs.Save();
        }

        public bool TryAddSoftCurrency(long amount)
        {
            SetSoftCurrency(GetSoftCurrency() + amount);
            return true;
        }

        // False, and nothing taken, when the wallet holds too little.
        public bool TryRemoveSoftCurrency(int amount)
        {
            long balance = GetSoftCurrency();
            if (balance < amount) return false;
            SetSoftCurrency(balance - amount);
            return true;
        }

        public IEnumerable<SoftCurrencyShopItem> GetSoftCurrencyShopItems()
        {
            return HCommon.Config.GetGameConfig().EconomyConfig.SoftCurrencyShopItems;
        }

        // Asks the store; a paid purchase adds the pack's amount.
        public void Buy(SoftCurrencyShopItem item)
        {
            Store.Buy(item.Id, paid =>
            {
                if (paid) TryAddSoftCurrency(item.Amount);
            });
        }
    }
}
