using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Auto is 0, so it is the default.
    /// </summary>
    public enum NavigationMode
    {
        /// <summary>
        /// Automatically show only the navigation the for screens within distance.
        /// </summary>
        Auto,
        /// <summary>
        /// Manually specify how much pages navigation is shown.
        /// </summary>
        Manual
    }
}
