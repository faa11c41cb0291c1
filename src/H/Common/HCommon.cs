/*
 * Keeps one static instance of each module, made lazily by Get with its parameterless constructor.
 * ResetAll clears every field so the next access makes new instances. OnQuit saves through the
 * Save module only when that module already exists.
 */
using H.Common.Ads;
using H.Common.Analytics;
using H.Framework.Auth;
using H.Framework.Config;
using H.Framework.Interstitial;
using H.Framework.Leaderboards;
using H.Internal.Windows;

namespace H.Common
{
    /// <summary>
    /// Game-facing facade. Modules are plain objects made on first access and kept for the whole run
    /// (across scene loads); HFramework and HInternal return the same objects where names are shared.
    /// </summary>
    public static class HCommon
    {
        static GameModule game;
        static SaveModule save;
        static ShopModule shop;
        static ConfigModule config;
        static ScenesModule scenes;
        static LeaderboardsModule leaderboards;
        static AdsModule ads;
        static InterstitialModule interstitial;
        static AnalyticsModule analytics;
        static AudioModule audio;
        static DevelopmentModule development;
        static WindowsModule windows;
        static GameplayInterfaceModule gameplayInterface;
        static AuthModule auth;

        public static GameModule Game => Get(ref game);
        public static SaveModule Save => Get(ref save);
        public static ShopModule Shop => Get(ref shop);
        public static ConfigModule Config => Get(ref config);
        public static ScenesModule Scenes => Get(ref scenes);
        public static LeaderboardsModule Leaderboards => Get(ref leaderboards);
        public static AdsModule Ads => Get(ref ads);
        public static InterstitialModule Interstitial => Get(ref interstitial);
        public static AnalyticsModule Analytics => Get(ref analytics);
        public static AudioModule Audio => Get(ref audio);
        public static DevelopmentModule Development => Get(ref development);
        public static WindowsModule Windows => Get(ref windows);
        public static GameplayInterfaceModule GameplayInterface => Get(ref gameplayInterface);
        internal static AuthModule Auth => Get(ref auth);

        /// <summary>
        /// The ref parameter lets one helper fill whichever field is passed; a null field gets a
        /// new T and later calls return that same object.
        /// </summary>
        static T Get<T>(ref T module) where T : class, new()
        {
            if (module == null) module = new T();
            return module;
        }

        /// <summary>
        /// Drops every module so the next access makes new ones (for tests, after EngineHost.Reset).
        /// </summary>
        public static void ResetAll()
        {
            // The scenes module subscribed to SceneManager.sceneLoaded in its constructor; without
            // unhooking, the dropped instance would keep getting every scene load.
            if (scenes != null) scenes.Unhook();
            game = null;
            save = null;
            shop = null;
            config = null;
            scenes = null;
            leaderboards = null;
            ads = null;
            interstitial = null;
            analytics = null;
            audio = null;
            development = null;
            windows = null;
            gameplayInterface = null;
            auth = null;
        }

        // Called by HRunner.OnApplicationQuit.
        internal static void OnQuit()
        {
            // A save module that was never accessed is not created here, so quitting writes
            // nothing in that case.
            if (save != null) save.SaveCurrent();
        }
    }
}
