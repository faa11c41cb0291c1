/*
 * Enums for gradient direction and for global versus local gradient mode.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode
    {
        Global,
        Local
    }
}
