/*
 * Describes an analytics event: flag values for the providers it goes to, shared parameter
 * strings, and an immutable event object whose constructors chain to a base constructor that sets
 * name, source, channel and targets.
 */
using System;
using System.Collections.Generic;

namespace H.Common.Analytics
{
    /// <summary>
    /// The values are powers of two, so providers combine with |; for example HBI | AppsFlyer is 5.
    /// </summary>
    [Flags]
    public enum AnalyticsTarget
    {
        HBI = 1,
        Firebase = 2,
        AppsFlyer = 4
    }

    public static class AnalyticsConst
    {
        public const string VALUE_MENU = "menu";
        public const string VALUE_BUTTON = "button";
        public const string VALUE_OPTIONS = "options";
        public const string VALUE_PAUSE = "pause";
        public const string VALUE_GAME_END = "game_end";
        public const string VALUE_GAMEPLAY = "gameplay";
        public const string VALUE_RESULT = "result";
        public const string PARAM_VALUE = "value";
    }

    /// <summary>
    /// One analytics event: name, source screen, UI it came through, an optional extra label or
    /// custom parameters, and the providers it goes to.
    /// </summary>
    public class CustomEventData
    {
        public readonly string EventName;
        public readonly string From;
        public readonly string Via;
        public readonly string Extra;
        public readonly Dictionary<string, object> CustomData;
        public readonly AnalyticsTarget Targets;

        /// <summary>
        /// When only this constructor is used, Extra and CustomData stay null and AnalyticsModule
        /// leaves them out.
        /// </summary>
        public CustomEventData(string eventName, string from, string via, AnalyticsTarget targets)
        {
            EventName = eventName;
            From = from;
            Via = via;
            Targets = targets;
        }

        public CustomEventData(string eventName, string from, string via, string extra, AnalyticsTarget targets)
            : this(eventName, from, via, targets)
        {
            Extra = extra;
        }

        /// <summary>
        /// Stores the caller's dictionary reference, so later changes to that dictionary show up
        /// when the event is logged.
        /// </summary>
        public CustomEventData(string eventName, string from, string via, Dictionary<string, object> customData, AnalyticsTarget targets)
            : this(eventName, from, via, targets)
        {
            CustomData = customData;
        }
    }
}
