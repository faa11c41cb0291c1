using H.Common;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// Game-over window: score, best score and wallet, the continue offer, the currency ad and the
	/// restart, customize and leaderboards buttons.
	/// </summary>
	public class WindowResult : WindowFromPoint
	{
		[SerializeField] Text scoreText;
		[SerializeField] Text bestScoreText;
		[SerializeField] Text walletText;
		[SerializeField] GameObject continueButton;
		[SerializeField] GameObject currencyAdButton;
		[SerializeField] GameObject shareButton;
		[SerializeField] GameObject currencyAnimationPrefab;

		protected override void OnShow()
		{
			base.OnShow();
			scoreText.text = HCommon.GameplayInterface.Score.ToString();
			GameSaveData save = HCommon.Save.GetGameSave<GameSaveData>();
			bestScoreText.text = save.GetBestScore().ToString();
			walletText.text = HCommon.Shop.GetSoftCurrency().ToString();

			// Re-enabling the continue button lets it decide again: it counts down, or hides itself
			// and shows the share, currency-ad and bottom buttons.
			shareButton.SetActive(false);
			currencyAdButton.SetActive(false);
			continueButton.SetActive(false);
			continueButton.SetActive(true);
		}

		public void Restart()
		{
			Hide();
			HCommon.Game.RestartGame();
		}

		public void OpenLeaderboards()
		{
			HCommon.Windows.OpenLeaderboards();
		}

		public AddCurrencyAnimation SpawnCurrencyAdAnimation()
		{
			GameObject effect = Object.Instantiate(currencyAnimationPrefab, transform);
			effect.SetActive(true);
			AddCurrencyAnimation animation = effect.GetComponent<AddCurrencyAnimation>();
			animation.WalletText = walletText;
			return animation;
		}
	}
}
