using System;

namespace H.Common
{
    /// <summary>
    /// Gameplay flow: start screen, gameplay start, pause, loss, continue and restart.
    /// </summary>
    public class GameModule
    {
        public event Action OnGameStarted;
        public event Action OnGameplayStart;
        public event Action<PauseState> OnGamePaused;
        public event Action OnGameContinue;
        public event Action OnGameRestart;

        bool gameplayStarted;
        bool continueUsed;

        /// <summary>
        /// New run: resets the continue and shows the start screen, whose first tap calls StartGameplay.
        /// </summary>
        public void GameStart()
        {
            gameplayStarted = false;
            continueUsed = false;
            HCommon.Windows.CloseAll();
            OnGameStarted?.Invoke();
            HCommon.GameplayInterface.ShowStartScreen();
        }

        // Raises OnGameplayStart once per GameStart.
        public void StartGameplay()
        {
            if (gameplayStarted) return;
            gameplayStarted = true;
            OnGameplayStart?.Invoke();
        }

        public void PauseGame()
        {
            OnGamePaused?.Invoke(new PauseState { isGamePaused = true });
        }

        public void ResumeGame()
        {
            OnGamePaused?.Invoke(new PauseState { isGamePaused = false });
        }

        // Closes the open windows, then raises OnGameRestart.
        public void RestartGame()
        {
            HCommon.Windows.CloseAll();
            OnGameRestart?.Invoke();
        }

        public void GameLost()
        {
            HCommon.Windows.OpenResult();
        }

        // True once per run.
        public bool CanContinue()
        {
            return !continueUsed;
        }

        public void ContinueGame()
        {
            if (continueUsed) return;
            continueUsed = true;
            OnGameContinue?.Invoke();
        }
    }
}
