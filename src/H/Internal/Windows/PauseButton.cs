/*
 * Pause button whose visibility follows game events. It is hidden when a game starts or while the
 * game is paused, and shown on gameplay start, on continue and when unpaused. It subscribes in
 * Start and then hides itself; the handlers show it again later, and OnDestroy removes all four
 * subscriptions.
 */
using H.Common;
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows
{
	public class PauseButton : MonoBehaviour
	{
		private void Start()
		{
			HCommon.Game.OnGamePaused += OnPause;
			HCommon.Game.OnGameContinue += OnGameContinue;
			HCommon.Game.OnGameplayStart += OnGameplayStart;
			HCommon.Game.OnGameStarted += OnGameStarted;
			// Start runs only once, so the subscriptions stay in place while the object is
			// inactive.
			gameObject.SetActive(false);
		}

		public void PauseGame()
		{
			HCommon.Game.PauseGame();
		}

		private void OnPause(PauseState pauseState)
		{
			gameObject.SetActive(!pauseState.isGamePaused);
		}

		private void OnGameContinue()
		{
			gameObject.SetActive(true);
		}

		private void OnGameplayStart()
		{
			gameObject.SetActive(true);
		}

		private void OnGameStarted()
		{
			gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			StopListening();
		}

		private void StopListening()
		{
			HCommon.Game.OnGamePaused -= OnPause;
			HCommon.Game.OnGameContinue -= OnGameContinue;
			HCommon.Game.OnGameplayStart -= OnGameplayStart;
			HCommon.Game.OnGameStarted -= OnGameStarted;
		}
	}
}
