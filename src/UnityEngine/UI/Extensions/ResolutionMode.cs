using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// None is 0, so by default the points are left unmodified.
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// Quality mode that does not modify points
        /// </summary>
        None,
        /// <summary>
        /// Quality mode that adjusts quality per segment based on angle
        /// </summary>
        PerSegment,
        /// <summary>
        /// Quality mode that adjusts quality per line based on angle
        /// </summary>
        PerLine
    }
}
