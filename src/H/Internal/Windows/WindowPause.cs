using H.Common;

namespace H.Internal.Windows
{
	/// <summary>
	/// Pause window: resume or open the settings.
	/// </summary>
	public class WindowPause : WindowFromPoint
	{
		public void Resume()
		{
			Hide();
			HCommon.Game.ResumeGame();
		}

		public void OpenSettings()
		{
			HCommon.Windows.OpenSettings();
		}
	}
}
