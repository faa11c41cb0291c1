// Stand-in for the analytics backends: records events in a list; prints them when Print is set (or env var ANALYTICS_PRINT=1).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Services
{
	public record AnalyticsEvent(string Name, Dictionary<string, object> Params);

	public static class AnalyticsBackend
	{
		public static bool Print { get; } = Environment.GetEnvironmentVariable("ANALYTICS_PRINT") == "1";
		public static List<AnalyticsEvent> Events { get; } = new List<AnalyticsEvent>();

		public static void Log(string name, Dictionary<string, object> parameters)
		{
			Events.Add(new AnalyticsEvent(name, parameters));
			if (Print) Console.WriteLine("ANALYTICS " + name + " " + JsonSerializer.Serialize(parameters));
		}
	}
}
