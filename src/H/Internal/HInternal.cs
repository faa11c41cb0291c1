using H.Common;
using H.Internal.Windows;

namespace H.Internal
{
	/// <summary>
	/// Internal facade; shared modules are the HCommon ones.
	/// </summary>
	public static class HInternal
	{
		public static ScenesModule Scenes => HCommon.Scenes;
		public static WindowsModule Windows => HCommon.Windows;
	}
}
