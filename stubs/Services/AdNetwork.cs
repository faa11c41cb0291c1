// Stand-in for the ad network SDK: rewarded ads are always loaded; a shown ad "plays" for a short real-time delay, then reports its outcome.
using System;
using System.Collections;
using UnityEngine;

namespace Services
{
	public enum AdOutcome { Finished, Skipped, Failed }

	public static class AdNetwork
	{
		public const string Provider = "StandInAds";
		// Whether an ad is loaded.
		public static bool Ready { get; set; } = true;
		// Outcome of every shown ad; env var ADS_RESULT=Skipped|Failed (default Finished).
		public static AdOutcome Result { get; set; } =
			Enum.TryParse(Environment.GetEnvironmentVariable("ADS_RESULT"), true, out AdOutcome r) ? r : AdOutcome.Finished;
		// Real (unscaled) seconds an ad plays.
		public static float PlaySeconds { get; } = 1f;

		// Run as a coroutine by the caller: waits PlaySeconds of real time, then reports Result.
		public static IEnumerator Show(Action<AdOutcome> done)
		{
			yield return new WaitForSecondsRealtime(PlaySeconds);
			done?.Invoke(Result);
		}
	}
}
