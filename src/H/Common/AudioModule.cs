using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// Framework sound ids; clips are loaded from Resources "Sounds/<type>".
    /// </summary>
    public enum SFXType
    {
        OpenGame
    }

    /// <summary>
    /// Plays one-shot sounds through the runner's AudioSource.
    /// </summary>
    public class AudioModule
    {
        public void PlaySFX(AudioClip clip, float volume)
        {
            if (clip == null) return;
            HRunner.Instance.AudioSource.PlayOneShot(clip, volume);
        }

        // Plays nothing when the clip is missing.
        public void PlaySFX(SFXType type)
        {
            PlaySFX(Resources.Load<AudioClip>("Sounds/" + type), 1f);
        }
    }
}
