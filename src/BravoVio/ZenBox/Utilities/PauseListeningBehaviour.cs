/*
 * Relays HCommon.Game pause and continue events to callbacks added with AddPauseAction,
 * subscribing on enable and unsubscribing on disable unless the application is quitting.
 */
using H.Common;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.ZenBox.Utilities
{
	public class PauseListeningBehaviour : MonoBehaviour
	{
		#region Variables
        
		private UnityAction<bool> onPauseAction;
        
		private bool isQuitting;

		#endregion

		#region Unity methods

		private void OnEnable()
		{
			HCommon.Game.OnGamePaused += OnPause;
			HCommon.Game.OnGameContinue += OnContinue;
		}

		#endregion

		#region Public methods

		public void AddPauseAction(UnityAction<bool> action)
		{
			onPauseAction += action;
		}

		#endregion

		#region Private methods

		private void OnContinue()
		{
			// Continue carries no state of its own, so a default PauseState is forwarded and
			// callbacks get its isGamePaused value.
			OnPause(default(PauseState));
		}

		private void OnPause(PauseState pauseState)
		{
			onPauseAction?.Invoke(pauseState.isGamePaused);
		}

		private void OnApplicationQuit()
		{
			isQuitting = true;
		}

		private void OnDisable()
		{
			// Skipped once OnApplicationQuit has set the flag.
			if (!isQuitting)
			{
				StopListening();
			}
		}

		private void StopListening()
		{
			HCommon.Game.OnGamePaused -= OnPause;
			HCommon.Game.OnGameContinue -= OnContinue;
		}

		#endregion
	}
}
