// Stand-in for the Unity engine: Time on the virtual clock advanced by EngineHost.Frame.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double scaledClock, unscaledClock, levelStart; // levelStart: scaled time at the last scene load
		static float scale = 1;
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)scaledClock;
		public static float unscaledTime => (float)unscaledClock;
		public static float timeSinceLevelLoad => (float)(scaledClock - levelStart);
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			scaledClock += deltaTime;
			unscaledClock += dt;
		}

		internal static void Reset()
		{
			scaledClock = unscaledClock = levelStart = 0;
			scale = 1;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}
}
