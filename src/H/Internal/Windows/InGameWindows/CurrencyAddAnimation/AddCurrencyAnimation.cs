using System;
using System.Collections;
using H.Framework.Windows.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows.InGameWindows.CurrencyAddAnimation
{
	/// <summary>
	/// The "+N currency" effect on the result window: counts the wallet text from the old to the
	/// new balance, then calls back and removes itself.
	/// </summary>
	public class AddCurrencyAnimation : MonoBehaviour
	{
		[SerializeField] Image icon;
		[SerializeField] Text amountText;
		[SerializeField] float duration = 1f;

		/// <summary>
		/// The wallet text to count up (set by the window that spawns it).
		/// </summary>
		public Text WalletText { get; set; }

		public void OnAddCurrency(Sprite sprite, long beforeAddCurrency, int toAddCurrency, Action onComplete)
		{
			icon.sprite = sprite;
			amountText.text = "+" + toAddCurrency;
			WalletText.text = beforeAddCurrency.ToString();
			WalletText.AnimateNumericValue(beforeAddCurrency + toAddCurrency, duration);
			StartCoroutine(Complete(onComplete));
		}

		IEnumerator Complete(Action onComplete)
		{
			yield return new WaitForSecondsRealtime(duration);
			if (onComplete != null) onComplete();
			Destroy(gameObject);
		}
	}
}
