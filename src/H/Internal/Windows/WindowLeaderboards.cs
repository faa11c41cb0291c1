/*
 * Leaderboard window. On show, it animates the locally saved best score, requests the leaderboard
 * and schedules an offline notice in case no rows arrive in time. Results for the configured game
 * name replace the list one row per frame, and the scroll stays pinned to the top during the open
 * animation. If the player appears in the list, their rank is saved and their score reconciled;
 * otherwise their best score is fetched separately. Flags track the event subscriptions so hide
 * and destroy can remove them, and a static direction picks a side slide or the default hide
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using H.Framework;
using H.Framework.Windows;
using H.Framework.Leaderboards;
using H.Framework.Windows.UIHelpers;
using H.Framework.Windows.Extensions;
using H.Internal.Animations;
using H.Common;
using DG.Tweening;

using JetBrains.Annotations;
using System;
using System.Linq;
using H.Common.Analytics;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
namespace H.Internal.Windows
{
	public class WindowLeaderboards : WindowFromPoint
	{
		[SerializeField] GameObject normalScoreNodePrefab;
		[SerializeField] GameObject playerScoreNodePrefab;
		[SerializeField] Transform listContent;
		[SerializeField] float scoreAnimationTime = 1f;
		[SerializeField] Text playerScoreField;
		[SerializeField] Image offlineInfoImage;
		[SerializeField] float timeToShowOfflineInfo = 2f;
		Coroutine offlineModeCoroutine;
		Coroutine fillListCoroutine;
		string gameName;
		List<ScoreNode> nodes = new List<ScoreNode>();
		/// <summary>
		/// Static, so the last chosen direction is shared by all instances and kept after the
		/// window closes.
		/// </summary>
		static WindowToSideAnimation.Direction hidingType;

		bool isFetchingBestScore;
		bool isFetchingLeaderboard;

		/// <summary>
		/// Time.time at show; score animations wait until showDelay + openAnimationDuration has
		/// passed since then.
		/// </summary>
		float buildingTime;

		protected override void OnShow()
		{
			base.OnShow();

			playerScoreField.text = "0";

			buildingTime = Time.time;

			ShowBasePlayerHighscore();
			StartLoadingLeaderboard();
			offlineModeCoroutine = StartCoroutine(ShowOfflineModeWithDelay(timeToShowOfflineInfo));
		}

		IEnumerator ShowOfflineModeWithDelay(float delay)
		{
			yield return new WaitForSecondsRealtime(delay);
			// The notice appears only if no row was added during the delay.
			if (listContent.childCount == 0) offlineInfoImage.gameObject.SetActive(true);
		}

		void ShowBasePlayerHighscore()
		{
			// Example: with showDelay 0.2 and openAnimationDuration 0.3, a call 0.1 s after show
			// gives 0.4; here it runs right after buildingTime is set, so the delay is nearly the
			// full 0.5.
			float delay = (showDelay + openAnimationDuration) - (Time.time - buildingTime);

			GameSaveData save = HCommon.Save.GetLocalGameSave<GameSaveData>();
			// False: this local value gives way to a score animation already on the field.
			StartCoroutine(AnimatePlayerScore(save.GetBestScore(), delay, scoreAnimationTime, false));
		}

		public float GetHideAnimationTime()
		{
			return openAnimationDuration;
		}

		protected override IWindowAnimation GetAnimation()
		{
			if (hidingType == WindowToSideAnimation.Direction.ToLeft ||
				hidingType == WindowToSideAnimation.Direction.ToRight)
			{
				return new WindowToSideAnimation(hidingType, openAnimationDuration, openAnimationDuration, this.GetComponent<RectTransform>());
			}
			return base.GetAnimation();
		}

		public void StartGame()
		{
			HCommon.Analytics.LogCustomEvent(new CustomEventData("play_clicked", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
			NormalHide(false);
			// Waits for the hide animation before the game scene opens.
			StartCoroutine(StartGameWithDelay(hideDelay+openAnimationDuration));
		}

		IEnumerator StartGameWithDelay(float delay)
		{
			yield return new WaitForSecondsRealtime(delay);
			HCommon.Audio.PlaySFX(SFXType.OpenGame);
			HInternal.Scenes.OpenGameScene();
		}

		void StartLoadingLeaderboard()
		{
			isFetchingLeaderboard = true;
			HCommon.Leaderboards.OnLeaderboardFetched += FinishLoadingLeaderboard;
			gameName = HCommon.Config.GetGameConfig().GameName;
			HCommon.Leaderboards.FetchLeaderboards();
		}

		void FinishLoadingLeaderboard(List<ScoreNode> scoreNodes, string gameName)
		{
			// The fetched event carries a game name; lists for other games are ignored and the
			// subscription stays in place.
			if (gameName != this.gameName) return;

			BreakOfflineModeCoroutine();
			offlineInfoImage.gameObject.SetActive(false);

			isFetchingLeaderboard = false;
			HCommon.Leaderboards.OnLeaderboardFetched -= FinishLoadingLeaderboard;
			RemoveOldNodes();

			StartCoroutine(ResetListPosition());
			// A reload stops the fill still running, so it adds no rows to the cleared list.
			if (fillListCoroutine != null) StopCoroutine(fillListCoroutine);
			fillListCoroutine = StartCoroutine(FillListNodes(scoreNodes));
		}

		void RemoveOldNodes()
		{
			while (listContent.childCount > 0)
			{
				Transform node = listContent.GetChild(0);
				// Destroy is deferred to the end of the frame, so detaching is what lowers
				// childCount and lets the loop end.
				node.SetParent(null);
				Object.Destroy(node.gameObject);
			}
		}

		IEnumerator FillListNodes(List<ScoreNode> scoreNodes)
		{
			bool hasCurrentPlayerNode = false;

			for (int i = 0; i < scoreNodes.Count; i++)
			{
				ScoreNode node = scoreNodes[i];
				bool isCurrentPlayerNode = IsCurrentPlayerNode(node);

				if (isCurrentPlayerNode)
				{
					// Ranks are 1-based: the third entry is rank 3.
					HCommon.Save.GetLocalGameSave<GameSaveData>().SetRank(i+1, true);
				}

				GameObject nodeObject = Object.Instantiate(isCurrentPlayerNode ? playerScoreNodePrefab : normalScoreNodePrefab, listContent);
				ScoreNodeView scoreNodeView = nodeObject.GetComponentInChildren<ScoreNodeView>(true);
				scoreNodeView.Prepare(i + 1, node.avatarUrl, node.displayName, node.score);

				if (isCurrentPlayerNode)
				{
					hasCurrentPlayerNode = true;

					OnFinishFetchingBestScore(node.score);
				}

				// Adds one row per frame.
				yield return null;
			}


			// Until this point nodes still holds the previous list (empty on the first load), and
			// that is the list OnFinishFetchingBestScore reads while rows are being added.
			nodes = scoreNodes;

			if (!hasCurrentPlayerNode) StartFetchingPlayerBestScore();
		}

		bool IsCurrentPlayerNode(ScoreNode scoreNode)
		{
			return scoreNode.UID == HFramework.Auth.CurrentUser.UId;
		}

		IEnumerator ResetListPosition()
		{
			ScrollRect scrollRect = listContent.GetComponentInParent<ScrollRect>();

			float currentTime = 0f;
			float resetDuration = (showDelay + openAnimationDuration);
			while(currentTime <= resetDuration)
			{
				// 1 is the top; velocity is cleared every frame so inertia and new rows cannot
				// move the list until the open animation ends.
				scrollRect.verticalNormalizedPosition = 1f;
				scrollRect.velocity = Vector2.zero;

				currentTime += Time.unscaledDeltaTime;
				yield return null;
			}
		}

		void StartFetchingPlayerBestScore()
		{
			// Prevents subscribing twice.
			if (isFetchingBestScore) return;

			HCommon.Leaderboards.OnBestScoreFetched += OnFinishFetchingBestScore;
			isFetchingBestScore = true;
			HCommon.Leaderboards.FetchBestScore();
		}

		void OnFinishFetchingBestScore(long score)
		{
			GameSaveData save = HCommon.Save.GetGameSave<GameSaveData>();

			// Example: a local 120 against a fetched 100 pushes 120 as the default score and shows
			// it; if the lowest listed score is 110, the leaderboard reloads so the player can
			// appear in it. A fetched score that is at least as high is saved locally instead.
			if (save.GetBestScore() > score)
			{
				HCommon.Leaderboards.SetScoreDefault(save.GetBestScore());
				score = save.GetBestScore();

				if (nodes.Count > 0 && save.GetBestScore() > nodes.Last().score)
				{
					StartLoadingLeaderboard();
				}
			}
			else
			{
				save.SetBestScore(score, false);
			}


			float delay = Mathf.Max(0f, (showDelay + openAnimationDuration) - (Time.time - buildingTime));
			// True: this reconciled score replaces any score animation already running.
			StartCoroutine(AnimatePlayerScore(score, delay, scoreAnimationTime, true));
		}

		IEnumerator AnimatePlayerScore(long score, float delay, float time, bool shouldReplaceAnimation)
		{
			yield return new WaitForSecondsRealtime(delay);
			// Skipped if the field is gone or inactive by the time the delay ends.
			if (playerScoreField != null && playerScoreField.IsActive())
			{
				if (shouldReplaceAnimation || playerScoreField.GetComponent<TextCoroutineAnimation>() == null)
				{
					playerScoreField.AnimateNumericValue(score, time);
				}
			}
		}

		public void SetHideToLeft()
		{
			hidingType = WindowToSideAnimation.Direction.ToLeft;
			ResetAnimation();
		}

		public void SetHideToRight()
		{
			hidingType = WindowToSideAnimation.Direction.ToRight;
			ResetAnimation();
		}

		public void NormalHide(bool clicked)
		{
			if (clicked)
			{
				HCommon.Analytics.LogCustomEvent(new CustomEventData("info_closed", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_MENU, HCommon.Config.GetGameConfig().GameName, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
			}

			// Resets the static direction so the next hide uses the default animation.
			hidingType = WindowToSideAnimation.Direction.Normal;
			ResetAnimation();

			Hide();
		}

		protected override void OnHide()
		{
			base.OnHide();
			TryUnsubscribeFetchingActions();
		}

		void OnDestroy()
		{
			BreakOfflineModeCoroutine();
			TryUnsubscribeFetchingActions();
		}

		void BreakOfflineModeCoroutine()
		{
			if (offlineModeCoroutine != null)
			{
				StopCoroutine(offlineModeCoroutine);
				offlineModeCoroutine = null;
			}
		}

		void TryUnsubscribeFetchingActions()
		{
			if (isFetchingBestScore)
			{
				isFetchingBestScore = false;
				HCommon.Leaderboards.OnBestScoreFetched -= OnFinishFetchingBestScore;
			}

			if (isFetchingLeaderboard)
			{
				HCommon.Leaderboards.OnLeaderboardFetched -= FinishLoadingLeaderboard;
			}
		}

		protected override void OnCloseButtonClicked()
		{
			LogRankClosedEvent();
		}

		static void LogRankClosedEvent()
		{
			string currentScene = AnalyticsConst.VALUE_MENU;
			// The result window is checked before pause, so it takes priority when both are open.
			if (HInternal.Windows.GetWindow<WindowResult>() != null)
			{
				currentScene = AnalyticsConst.VALUE_GAME_END;
			}
			else if (HInternal.Windows.GetWindow<WindowPause>() != null)
			{
				currentScene = AnalyticsConst.VALUE_PAUSE;
			}

			HCommon.Analytics.LogCustomEvent(
				new CustomEventData("rank_closed", AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_BUTTON, currentScene, AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer));
		}
	}
}
