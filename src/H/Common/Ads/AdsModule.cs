using System;
using Services;

namespace H.Common.Ads
{
    public enum AdType
    {
        Rewarded
    }

    public enum AdsResult
    {
        Finished,
        Skipped,
        Failed
    }

    /// <summary>
    /// Rewarded ads through the ad network; one ad plays at a time (on the runner, in real time).
    /// </summary>
    public class AdsModule
    {
        bool playing;

        public bool IsAdReady(AdType type)
        {
            return AdNetwork.Ready && !playing;
        }

        public bool IsPlayingAd()
        {
            return playing;
        }

        // Calls back with the result and the provider name when the ad closes.
        public void ShowContinueVideo(Action<AdsResult, string> callback)
        {
            playing = true;
            HRunner.Instance.StartCoroutine(AdNetwork.Show(outcome =>
            {
                playing = false;
                callback?.Invoke((AdsResult)Enum.Parse(typeof(AdsResult), outcome.ToString()), AdNetwork.Provider);
            }));
        }
    }
}
