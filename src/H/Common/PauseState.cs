namespace H.Common
{
    /// <summary>
    /// Payload of OnGamePaused; default means "not paused".
    /// </summary>
    public struct PauseState
    {
        public bool isGamePaused;
    }
}
