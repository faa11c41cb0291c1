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
        static InterstitialModule interstital;
        static AnalyticsModule analytics;
        static AudioModule audio;
        static DevelopmentModule development;
        static WindowsModule windows;
        static GameplayInterfaceModule gameplayInterface;
        static AuthModule auth;

        public static GameModule Game => game ?? (game = new GameModule());
        public static SaveModule Save => save ?? (save = new SaveModule());
        public static ShopModule Shop => shop ?? (shop = new ShopModule());
        public static ConfigModule Config => config ?? (config = new ConfigModule());
        public static ScenesModule Scenes => scenes ?? (scenes = new ScenesModule());
        public static LeaderboardsModule Leaderboards => leaderboards ?? (leaderboards = new LeaderboardsModule());
        public static AdsModule Ads => ads ?? (ads = new AdsModule());
        public static InterstitialModule Interstital => interstital ?? (interstital = new InterstitialModule());
        public static AnalyticsModule Analytics => analytics ?? (analytics = new AnalyticsModule());
        public static AudioModule Audio => audio ?? (audio = new AudioModule());
        public static DevelopmentModule Development => development ?? (development = new DevelopmentModule());
        public static WindowsModule Windows => windows ?? (windows = new WindowsModule());
        public static GameplayInterfaceModule GameplayInterface => gameplayInterface ?? (gameplayInterface = new GameplayInterfaceModule());
        internal static AuthModule Auth => auth ?? (auth = new AuthModule());

        /// <summary>
        /// Drops every module so the next access makes new ones (for tests, after EngineHost.Reset).
        /// </summary>
        public static void ResetAll()
        {
            scenes?.Unhook();
            game = null;
            save = null;
            shop = null;
            config = null;
            scenes = null;
            leaderboards = null;
            ads = null;
            interstital = null;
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
            save?.SaveCurrent();
        }
    }
}
