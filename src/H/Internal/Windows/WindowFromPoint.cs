using System.Collections;
using H.Framework.Windows;
using H.Internal.Animations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// Base window. Show activates it, runs OnShow and plays the open animation after showDelay;
	/// Hide plays the close animation after hideDelay, then runs OnHide and deactivates it.
	/// Waits use unscaled time, since windows open while Time.timeScale is 0. A shown window takes
	/// the presses that miss its buttons, so they do not reach the game below; from Hide on it takes none.
	/// </summary>
	public class WindowFromPoint : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField] protected float showDelay;
		[SerializeField] protected float hideDelay;
		[SerializeField] protected float openAnimationDuration = 0.2f;
		[SerializeField] protected Button closeButton;

		IWindowAnimation windowAnimation;
		CanvasGroup canvasGroup;
		Coroutine routine;
		bool wired;

		/// <summary>
		/// True from Show until Hide.
		/// </summary>
		public bool IsOpen { get; private set; }

		IWindowAnimation Animation
		{
			get
			{
				if (windowAnimation == null) windowAnimation = GetAnimation();
				return windowAnimation;
			}
		}

		CanvasGroup Group
		{
			get
			{
				if (canvasGroup == null) canvasGroup = gameObject.AddComponent<CanvasGroup>();
				return canvasGroup;
			}
		}

		public void Show()
		{
			if (!wired && closeButton != null)
			{
				wired = true;
				closeButton.onClick.AddListener(CloseClicked);
			}
			StopRoutine();
			IsOpen = true;
			Group.blocksRaycasts = true;
			gameObject.SetActive(true);
			OnShow();
			routine = StartCoroutine(Open());
		}

		public void Hide()
		{
			if (!IsOpen) return;
			IsOpen = false;
			Group.blocksRaycasts = false;
			StopRoutine();
			if (gameObject.activeInHierarchy)
			{
				routine = StartCoroutine(Close());
			}
			else
			{
				OnHide();
			}
		}

		IEnumerator Open()
		{
			yield return new WaitForSecondsRealtime(showDelay);
			Animation.Show();
			routine = null;
		}

		IEnumerator Close()
		{
			yield return new WaitForSecondsRealtime(hideDelay);
			yield return new WaitForSecondsRealtime(Animation.Hide());
			// One more frame, so delayed actions timed to the hide (WindowLeaderboards.StartGame)
			// run before deactivation stops their coroutines.
			yield return null;
			routine = null;
			OnHide();
			gameObject.SetActive(false);
		}

		void StopRoutine()
		{
			if (routine != null)
			{
				StopCoroutine(routine);
				routine = null;
			}
		}

		void CloseClicked()
		{
			OnCloseButtonClicked();
			Hide();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual IWindowAnimation GetAnimation()
		{
			return new ScaleFromPointAnimation(transform, openAnimationDuration);
		}

		/// <summary>
		/// Drops the cached animation, so the next show/hide asks GetAnimation again.
		/// </summary>
		protected void ResetAnimation()
		{
			windowAnimation = null;
		}

		protected virtual void OnCloseButtonClicked()
		{
			Hide();
		}
	}
}
