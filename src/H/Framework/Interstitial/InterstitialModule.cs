using System;
using H.Common;
using H.Common.Ads;

namespace H.Framework.Interstitial
{
    /// <summary>
    /// The "+currency for a rewarded ad" offer.
    /// </summary>
    public class InterstitialModule
    {
        static InterstitialConfig Config => HFramework.Config.GetConfig<InterstitialConfig>();

        public bool CanShowCurrencyAd()
        {
            return HCommon.Ads.IsAdReady(AdType.Rewarded);
        }

        // On a finished ad adds CurrencyAdValue to the wallet and calls back with the balance before and the amount added.
        public void ShowCurrencyAd(Action<long, int> callback)
        {
            HCommon.Ads.ShowContinueVideo((result, provider) =>
            {
                if (result != AdsResult.Finished) return;
                long before = HCommon.Shop.GetSoftCurrency();
                int amount = Config.CurrencyAdValue;
                HCommon.Shop.TryAddSoftCurrency(amount);
                callback?.Invoke(before, amount);
            });
        }
    }
}
