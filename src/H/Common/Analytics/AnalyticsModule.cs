/*
 * Flattens a CustomEventData into one parameter dictionary and logs it under the event name. From,
 * via and the targets' flag text, such as "HBI, Firebase", are always sent.
 */
using System.Collections.Generic;
using Services;

namespace H.Common.Analytics
{
    /// <summary>
    /// Hands events to the analytics backend.
    /// </summary>
    public class AnalyticsModule
    {
        public void LogCustomEvent(CustomEventData data)
        {
            var parameters = new Dictionary<string, object>
            {
                { "from", data.From },
                { "via", data.Via },
                { "targets", data.Targets.ToString() }
            };
            if (data.Extra != null) parameters["extra"] = data.Extra;
            if (data.CustomData != null)
            {
                // Custom pairs are written last, so a key such as "from" replaces the value set
                // above.
                foreach (var pair in data.CustomData) parameters[pair.Key] = pair.Value;
            }
            AnalyticsBackend.Log(data.EventName, parameters);
        }
    }
}
