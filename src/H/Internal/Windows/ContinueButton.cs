/*
 * Shows a continue countdown that works only when the game allows continuing and a rewarded ad is
 * ready; otherwise the button hides itself at once. While the countdown runs, the bottom buttons
 * and tap-to-restart stay hidden until a configured share of the time has passed. Tapping starts
 * the continue video, and a finished ad closes the result window and resumes play. A timeout, an
 * unfinished ad or lost eligibility all end in HideContinueButton, which brings the other result
 * buttons back.
 */
using System.Collections;
using H.Common;
using H.Common.Ads;
using H.Framework;
using H.Framework.Config;
using H.Framework.Interstitial;
using H.Framework.Windows;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	public class ContinueButton : MonoBehaviour
	{
		[SerializeField] private Image fillInImage;

		[SerializeField] private Image[] continueBorders;

		[SerializeField] private Image continueIcon;

		/// <summary>
		/// Realtime seconds the full bar holds before the timer starts to run down.
		/// </summary>
		[SerializeField] private float countingDelay;

		[SerializeField] private GameObject shareButton;

		[SerializeField] private GameObject currencyAdButton;

		[SerializeField] private GameObject bottomButtons;

		[SerializeField] private GameObject restartOnTap;

		private InterstitialConfig config;

		/// <summary>
		/// Frames with an unscaled delta of this many seconds or more are not subtracted from the
		/// timer, so a long stall does not use up the countdown.
		/// </summary>
		private const float UnusualLengthOfDeltaTime = 1f;

		/// <summary>
		/// Fetched on first use and then cached.
		/// </summary>
		private InterstitialConfig Config
		{
			get
			{
				if (config == null)
				{
					GetNewConfig();
				}
				return config;
			}
		}

		private float CountingTime
		{
			get { return Config.ContinueButtonVisibleTime; }
		}

		private void GetNewConfig()
		{
			config = HFramework.Config.GetConfig<InterstitialConfig>();
		}

		private void OnEnable()
		{
			if (HCommon.Game.CanContinue() && HCommon.Ads.IsAdReady(AdType.Rewarded))
			{
				bottomButtons.SetActive(false);
				restartOnTap.SetActive(false);

				StartCoroutine(StartCounting());

				GameConfig gameConfig = HCommon.Config.GetGameConfig();
				continueIcon.sprite = gameConfig.ContinueIcon;
				foreach (var continueBorder in continueBorders)
				{
					continueBorder.color = gameConfig.ContinueBackgroundColor;
				}
			}
			else
			{
				HideContinueButton();
			}
		}

		private IEnumerator StartCounting()
		{
			fillInImage.fillAmount = 1f;
			var timer = CountingTime;

			// Example: a 5 s visible time with 0.4 configured gives 3, so the bottom buttons
			// appear after 2 s of counting; with 0 configured they appear immediately.
			var bottomButtonsTime = (1f - Config.PercentOfContinueTimeBeforeBottomButtonsShow) * CountingTime;
			TryShowBottomButtons(timer, bottomButtonsTime);

			yield return new WaitForSecondsRealtime(countingDelay);

			while (timer > 0f)
			{
				TryShowBottomButtons(timer, bottomButtonsTime);
				yield return new WaitForEndOfFrame();
				// The timer pauses while an ad is playing or after a stall, but the fill still
				// refreshes every frame.
				if (ValidDeltaTime() && !HFramework.Ads.IsPlayingAd())
				{
					timer -= Time.unscaledDeltaTime;
				}
				fillInImage.fillAmount = timer/CountingTime;
			}

			HideContinueButton();
		}

		private void TryShowBottomButtons(float timer, float bottomButtonsTime)
		{
			if (timer <= bottomButtonsTime)
			{
				bottomButtons.SetActive(true);
				restartOnTap.SetActive(true);
			}
		}

		private bool ValidDeltaTime()
		{
			return Time.unscaledDeltaTime < UnusualLengthOfDeltaTime;
		}

		[UsedImplicitly]
		public void Continue()
		{
			// Checked again on tap because the ad or eligibility may have changed since OnEnable.
			if (HCommon.Game.CanContinue() && HCommon.Ads.IsAdReady(AdType.Rewarded))
			{
				HCommon.Ads.ShowContinueVideo(OnFinishContinue);
				return;
			}
			HideContinueButton();
		}

		private void OnFinishContinue(AdsResult result, string adsProvider)
		{
			if (result == AdsResult.Finished)
			{
				WindowResult windowResult = HFramework.Windows.GetWindow<WindowResult>();
				if (windowResult != null)
				{
					windowResult.Hide();
				}
				HCommon.Game.ContinueGame();
			}
			else
			{
				HideContinueButton();
			}
		}

		private void HideContinueButton()
		{
			shareButton.SetActive(true);
			currencyAdButton.SetActive(true);
			bottomButtons.SetActive(true);
			restartOnTap.SetActive(true);
			// Deactivating the object also stops the counting coroutine.
			gameObject.SetActive(false);
		}
	}
}
