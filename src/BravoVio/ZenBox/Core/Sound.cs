/*
 * Plays music and sound effects. Two music sources cross-fade through TweenAudioSources: the
 * outgoing one fades and pauses, and the incoming one plays and rises to its volume. These fades
 * use unscaled time, so they run while time is frozen. Pause events pick gameplay music when play
 * resumes and menu music otherwise. Sound effects are looked up by type in the inspector list and
 * take a random clip or the next one in rotation. Gameplay pitch starts from DEFAULT_BPM divided
 * by audioBpm, and speed changes scale or tween it from that base.
 */
using H.Common;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Utilities;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace BravoVio.ZenBox.Core
{
	[Serializable]
	public class SoundClip
	{
		public SoundType type;
		public List<AudioClip> clips;
		/// <summary>
		/// When randomize is set each play picks any clip; otherwise the clips cycle in list order,
		/// tracked per type.
		/// </summary>
		public bool randomize;
		public float volume;
	}

    public class Sound : ZenBoxSingleton<Sound>
    {
		private const float DEFAULT_BPM = 100;

		#region Inspector references

		[SerializeField]
		private AudioSource menuMusicSource;

		[SerializeField]
		private AudioSource gameplayMusicSource;

		[SerializeField]
		private float gameplayMusicFadeTime;

		[SerializeField]
		private AudioClip gameplayAudioClip;
		
		[Header("Events Audio Clips")]
		[SerializeField]
		private List<SoundClip> sounds;
		
		#endregion

		private float defaultPitch;
		
		[SerializeField]
		private float tweenDuration = 0.5f;

		#region Values

		[Header("Menu Music Settings")]
		[SerializeField]
		private float menuMusicVolume = 1f;

		[Header("Gameplay Music Settings")]
		[SerializeField]
		private float gameplayMusicVolume = 0.5f;

		[Header("Audio Settings")]
		[SerializeField]
		private float audioBpm = DEFAULT_BPM;

		#endregion

		private Dictionary<SoundType, int> soundIndexDictionary = new Dictionary<SoundType, int>();
		
		void Awake()
        {
			HCommon.Game.OnGamePaused += PlayMenuMusic;
			PlayMenuMusic();
			AdjustAudioTempo();
			// Both sources start silent, and the gameplay clip is assigned but held stopped until
			// PlayGameplayMusic plays it.
			menuMusicSource.volume = 0;
			gameplayMusicSource.volume = 0;
			gameplayMusicSource.clip = gameplayAudioClip;
			gameplayMusicSource.Stop();
		}

		private void AdjustAudioTempo()
		{
			// With audioBpm 120 the base pitch is 100 / 120, about 0.83; at 100 it stays 1.
			defaultPitch = DEFAULT_BPM / audioBpm;
			gameplayMusicSource.pitch = defaultPitch;
		}

		private void OnDestroy()
		{
			HCommon.Game.OnGamePaused -= PlayMenuMusic;
		}

		private void PlayMenuMusic(PauseState pauseState)
		{
			// When the game is unpaused and it already started the gameplay
			// we only play the gameplay music
			if (!pauseState.isGamePaused && GameMaster.Instance.IsInGameplay)
			{
				PlayGameplayMusic();
				return;
			}

			// In other cases, we always play the menu music
			PlayMenuMusic();
		}

		public void PlayMenuMusic()
		{
            TweenAudioSources(gameplayMusicSource, menuMusicSource, menuMusicVolume);
		}

		public void PlayGameplayMusic(float delay = 0f)
		{
			TweenAudioSources(menuMusicSource, gameplayMusicSource, gameplayMusicVolume, delay);
		}

		private void TweenAudioSources(AudioSource startingSource, AudioSource targetSource, float targetVolume, float delay = 0f)
		{
			startingSource.DOKill();
			targetSource.DOKill();
			targetSource.Play();
			// SetUpdate(true) runs both fades in unscaled time, so music switches while timeScale
			// is 0 in pause and after a loss; the delay holds back both fades.
			startingSource.DOFade(0, tweenDuration).SetUpdate(true).OnComplete(startingSource.Pause).SetDelay(delay);
			targetSource.DOFade(targetVolume, tweenDuration).SetUpdate(true).SetDelay(delay);
		}

		public void PlaySoundWithDelay(SoundType type, float delay)
		{
			DOVirtual.DelayedCall(delay, () => PlaySound(type), true);
		}

		public void PlaySound(SoundType type)
		{
			SoundClip soundClip = sounds.Find(x => x.type == type);
			if (soundClip == null) return;

            // Randomized types draw from the shared generator; the others take the next value of a
            // per-type counter.
            var index = soundClip.randomize ? GetRandomIndex(soundClip.clips.Count) : GetNextIndex(soundClip.type, soundClip.clips.Count);
            HCommon.Audio.PlaySFX(soundClip.clips[index], soundClip.volume);
        }

        private int GetNextIndex(SoundType soundInfoType, int clipsCount)
		{
			if (!soundIndexDictionary.ContainsKey(soundInfoType))
				soundIndexDictionary.Add(soundInfoType, 0);

			// With 3 clips the counter returns 0, 1, 2, then wraps to 0; the wrap check runs
			// before the read, so a shorter list is still indexed in range.
			if (soundIndexDictionary[soundInfoType] >= clipsCount)
				soundIndexDictionary[soundInfoType] = 0;

			int index = soundIndexDictionary[soundInfoType];
			soundIndexDictionary[soundInfoType]++;
			return index;
		}

		/// <summary>
		/// One generator is created for the class, so all picks come from a single sequence.
		/// </summary>
		private static readonly Random rnd = new Random();

		private static int GetRandomIndex(int range)
		{
			return rnd.Next(range);
		}

		public void SetAudioSpeed(float speed)
		{
			// Speed scales the tempo-adjusted base instead of replacing it: 1.5 with base 0.83
			// gives about 1.25.
			gameplayMusicSource.pitch = defaultPitch * speed;
		}

		public void PauseGameplayMusic()
		{
			gameplayMusicSource.DOFade(0, gameplayMusicFadeTime).SetUpdate(true);
		}

		public void SlowDownMusic()
		{
			// Slow-down and speed-up share this id, so each kills the other's running pitch tween
			// before starting.
			DOTween.Kill("SlowDownMusic");

			// Pitch falls to 70 percent of the base over one movement step.
			DOTween.To(() => gameplayMusicSource.pitch,
						x => gameplayMusicSource.pitch = x,
						.7f * defaultPitch, GameMaster.Player.Movement.StepTime)
				   .SetId("SlowDownMusic")
				   .SetEase(Ease.OutExpo);
		}

		public void SpeedUpMusic()
		{
			DOTween.Kill("SlowDownMusic");

			// Volume dips to zero and returns to gameplayMusicVolume over 0.2 seconds while the
			// pitch recovers.
			FadeMusic();

			// Play is called when this tween starts, so the gameplay source is playing while its
			// pitch climbs back to the base.
			DOTween.To(() => gameplayMusicSource.pitch,
						x => gameplayMusicSource.pitch = x,
						defaultPitch, GameMaster.Player.Movement.StepTime)
				   .SetId("SlowDownMusic")
				   .SetEase(Ease.OutCirc)
				   .OnStart(gameplayMusicSource.Play);
		}

		private void FadeMusic()
		{
			var sequence = DOTween.Sequence();

			sequence.Append(DOTween.To(() => gameplayMusicSource.volume,
						x => gameplayMusicSource.volume = x,
						0, .1f).SetEase(Ease.Linear));

			sequence.Append(DOTween.To(() => gameplayMusicSource.volume,
						x => gameplayMusicSource.volume = x,
						gameplayMusicVolume, .1f).SetEase(Ease.Linear));
		}
	}
}
