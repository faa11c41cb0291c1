using H.Common;
using H.Common.Ads;
using H.Framework.Auth;
using H.Framework.Config;
using H.Internal.Windows;

namespace H.Framework
{
    /// <summary>
    /// Framework facade; shared modules are the HCommon ones.
    /// </summary>
    public static class HFramework
    {
        public static AdsModule Ads => HCommon.Ads;
        public static AuthModule Auth => HCommon.Auth;
        public static ConfigModule Config => HCommon.Config;
        public static WindowsModule Windows => HCommon.Windows;
    }
}
