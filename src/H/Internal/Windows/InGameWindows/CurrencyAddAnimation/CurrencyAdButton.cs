/*
 * Result-screen button that offers soft currency for watching an ad. When enabled, it hides itself
 * if no currency ad can be shown; otherwise it logs the offer and shows the configured amount and
 * the soft-currency icon. A click starts the ad and hides the button, and the ad callback plays
 * the add-currency animation on the linked result window. Each step sends an analytics event that
 * carries the configured value.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using H.Common;
using H.Common.Ads;
using H.Common.Analytics;
using H.Framework;
using H.Framework.Config;
using H.Framework.Interstitial;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
	public class CurrencyAdButton : MonoBehaviour
	{
		[SerializeField] private Text currencyText;
		[SerializeField] private Image currencyImage;
		[SerializeField] private WindowResult windowResult;
		InterstitialConfig config;

		private InterstitialConfig Config
		{
			get
			{
				if (config == null)
				{
					config = HFramework.Config.GetConfig<InterstitialConfig>();
				}
				return config;
			}
		}

		private void OnEnable()
		{

			if (!HCommon.Interstitial.CanShowCurrencyAd())
			{
				gameObject.SetActive(false);
				return;
			}

			AnalyticsLog("reward_shown");

			// Example: a value of 50 is shown as "+50".
			currencyText.text = string.Format("+{0}", Config.CurrencyAdValue);
			GameEconomyConfig gameConfig = HCommon.Config.GetGameConfig().EconomyConfig;
			currencyImage.sprite = gameConfig.SoftCurrencyIcon;
		}

		[UsedImplicitly]
		public void OnClick()
		{
			HCommon.Interstitial.ShowCurrencyAd(OnAddCurrency);
			AnalyticsLog("reward_clicked");
			// Hidden right after the request so it cannot be tapped twice.
			gameObject.SetActive(false);
		}

		private void OnAddCurrency(long beforeAddCurrency, int toAddCurrency)
		{
			GameEconomyConfig gameConfig = HCommon.Config.GetGameConfig().EconomyConfig;
			AddCurrencyAnimation currencyAnimation = windowResult.SpawnCurrencyAdAnimation();
			// Animates from the balance before the reward by the added amount.
			currencyAnimation.OnAddCurrency(gameConfig.SoftCurrencyIcon, beforeAddCurrency, toAddCurrency, null);
			AnalyticsLog("reward_collected");
		}

		private void AnalyticsLog(string eventType)
		{
			string fromScreen = AnalyticsConst.VALUE_GAMEPLAY;
			string viaUi = AnalyticsConst.VALUE_RESULT;
			Dictionary<string, object> customData = new Dictionary<string, object>();
			customData.Add(AnalyticsConst.PARAM_VALUE, Config.CurrencyAdValue);
			HCommon.Analytics.LogCustomEvent(new CustomEventData(eventType, fromScreen, viaUi, customData, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
		}
	}
}
