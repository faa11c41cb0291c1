namespace H.Internal.Windows
{
	/// <summary>
	/// About window: static texts and a close button.
	/// </summary>
	public class WindowAbout : WindowFromPoint
	{
	}
}
