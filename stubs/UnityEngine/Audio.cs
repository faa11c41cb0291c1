// Stand-in for the Unity engine: AudioSource (no sound; records what was played) and AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool playing, paused;
		float time;
		List<AudioClip> played;
		// Every clip passed to Play (the current clip) or PlayOneShot, in order; for tests.
		public List<AudioClip> PlayedClips => played ??= new List<AudioClip>();
		public bool isPlaying => playing && !paused;

		// Resumes a paused source, otherwise starts from the beginning.
		public void Play()
		{
			if (!paused) time = 0;
			playing = true;
			paused = false;
			PlayedClips.Add(clip);
		}
		public void Pause() => paused = playing;
		public void Stop() { playing = paused = false; time = 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale) => PlayedClips.Add(clip);

		// A non-looping clip with a length ends after that many unscaled seconds.
		void Update()
		{
			if (isPlaying && !loop && clip != null && clip.length > 0 && (time += Time.unscaledDeltaTime) >= clip.length) Stop();
		}
		void OnDisable() => Stop();
	}
}
