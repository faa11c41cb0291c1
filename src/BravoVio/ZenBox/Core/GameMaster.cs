/*
 * Runs a play session from setup to end. Awake builds the gameplay interface, reports the game
 * start and prepares the level. Handlers subscribed in OnEnable then react to the shared start,
 * continue, restart and pause events. Score adds points, refreshes the display and, at multiples
 * of the difficulty steps, changes the background, zooms the camera out and raises level
 * difficulty. GameOver stores the best score and, after a delay, reports the loss and freezes
 * time. Continuing resumes play with the same points total.
 */
using H.Common;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Levels;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Saves;
using BravoVio.ZenBox.Scripts.Player;
using BravoVio.ZenBox.Utilities;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.ZenBox.Core
{
	public class GameMaster : ZenBoxSingleton<GameMaster>
	{
		public UnityAction OnBestScorePassed;

		#region Inspector references

		[SerializeField]
		private Font uiFont;

		[Header("Gameplay References")]
		[SerializeField]
		private PlayerBehaviour player;

		[SerializeField]
		private LevelGenerator levelGenerator;

		[SerializeField]
		private EnvironmentGenerator environmentGenerator;

		[SerializeField]
		private TapMarker tapMarker;

		#endregion

	#region Properties

		/// <summary>
		/// These static accessors read through Instance, so they need the scene's GameMaster to
		/// exist; Difficulty casts the custom config again on every read.
		/// </summary>
		public static float GameStartDelay => Instance.gameStartDelay;
		public static PlayerBehaviour Player => Instance.player;
		public static LevelGenerator LevelGenerator => Instance.levelGenerator;
		public static EnvironmentGenerator EnvironmentGenerator => Instance.environmentGenerator;
		public static TapMarker TapMarker => Instance.tapMarker;
		public static DifficultyConfig Difficulty => (DifficultyConfig)HCommon.Config.GetGameConfig().CustomConfig;
		/// <summary>
		/// A missing key counts as 0, so a first run is in tutorial until TutorialCompleted stores
		/// 1.
		/// </summary>
		public static bool Tutorial => PlayerPrefs.GetInt(TUTORIAL, 0) == 0;
		public bool IsInGameplay => isInGameplay;

		#endregion

		#region Private fields

		private bool isInGameplay;
		private long points;
		private bool isQuitting;

		#endregion

		public UnityAction<string> ShowDynamicTutorial;
		public UnityAction FinishTutorial;

		[SerializeField]
		private float gameOverDelay = 1f;

		[SerializeField]
		private float gameStartDelay = 0.1f;

		public bool IsContinue { get; set; }

		const string TUTORIAL = "Tutorial";


		private void Awake()
		{
			// The stored flag is reset before anything reads Tutorial.
			if (ConsoleParameters.ForceTutorial)
			{
				PlayerPrefs.SetInt(TUTORIAL, 0);
			}
			
			HCommon.GameplayInterface.Create(uiFont);
			HCommon.Game.GameStart();
			PrepareGame();
		}

		private void OnEnable()
		{
			HCommon.Game.OnGameplayStart += OnGameplayStart;
			HCommon.Game.OnGameContinue += OnContinueGame;
			HCommon.Game.OnGameRestart += OnGameRestart;
			HCommon.Game.OnGamePaused += OnGameplayPause;
		}

		private void OnDisable()
		{
			if (!isQuitting)
			{
				HCommon.Game.OnGameplayStart -= OnGameplayStart;
				HCommon.Game.OnGameContinue -= OnContinueGame;
				HCommon.Game.OnGameRestart -= OnGameRestart;
				HCommon.Game.OnGamePaused -= OnGameplayPause;
			}
		}

		private void PrepareGame()
		{
			// Kills any tween with the Slowmotion id and restores normal time, so the new session
			// does not begin slowed or frozen.
			DOTween.Kill("Slowmotion");
			LevelGenerator.PrepareLevel();
			Time.timeScale = 1;
		}

		private void OnGameplayStart()
		{
			// A repeated start event is ignored, so the player is not started twice.
			if (IsInGameplay) return;
			
			isInGameplay = true;
			Player.OnGameplayStart();

			if (Tutorial)
			{
				InputController.Instance.BlockInput();
			}
		}

		public void Score(int amount)
		{
			points += amount;
			HCommon.GameplayInterface.UpdateScore(points);

			// With SwitchBackgroundStep 10, totals of 10, 20 and 30 trigger the change; an amount
			// that jumps past a multiple, such as 9 to 11, skips it.
			if (points % Difficulty.SwitchBackgroundStep == 0)
			{
				BackgroundController.Instance.ChangeBackground();
				CameraFollowBehaviour.Instance.ZoomOut();
			}

			// During the tutorial the background still changes, but difficulty never rises.
			if (Tutorial)
				return;

			if (points % Difficulty.SwitchDifficultyStep == 0)
			{
				LevelGenerator.IncreaseDifficulty();
				LevelGenerator.IncreaseChangeDirection();
			}
		}

		private void OnGameplayPause(PauseState pauseState)
		{
			// Unpausing, or a pause event outside gameplay, restores normal time.
			if (pauseState.isGamePaused && isInGameplay)
			{
				Time.timeScale = 0;
				HCommon.Windows.OpenPause();
			}
			else
			{
				Time.timeScale = 1;
			}
		}

		public void GameOver()
		{
			GamestateController.Instance.TrySetBestScore(points);
			Sound.Instance.PauseGameplayMusic();
			StartCoroutine(EndWithDelay(gameOverDelay));
		}

		private IEnumerator EndWithDelay(float delay)
		{
			// This is cleared before the wait, so camera following stops and a pause no longer
			// opens the pause window while the delay runs.
			isInGameplay = false;
			yield return new WaitForSeconds(delay);
			Sound.Instance.PlayMenuMusic();
			HCommon.Game.GameLost();
			// WaitForSeconds counts scaled time, so time is frozen only after the wait and the
			// loss report.
			Time.timeScale = 0;
		}

		private void OnContinueGame()
		{
			// Points are not reset, so the continued run keeps scoring from the previous total.
			IsContinue = true;
			isInGameplay = true;
			Time.timeScale = 1f;

			Player.Movement.SlowDown();
			Player.Spawn();
			LevelGenerator.ShowContinueTutorial();
			LevelGenerator.UpdateHighScoreAfterContinue();
		}

		private void OnGameRestart()
		{
			Time.timeScale = 1;
			HCommon.Scenes.LoadStartupScene();
		}

		private void OnApplicationQuit()
		{
			isQuitting = true;
		}

		public static void TutorialCompleted()
		{
			// FinishTutorial is invoked without a null check, so it must have a subscriber before
			// this is called.
			Instance.FinishTutorial.Invoke();
			PlayerPrefs.SetInt(TUTORIAL, 1);
		}
	}
}
