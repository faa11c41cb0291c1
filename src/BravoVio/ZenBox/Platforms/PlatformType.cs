/*
 * Platform kinds, serializable so Unity can store chosen values.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Platforms
{
    [Serializable]
    public enum PlatformType
    {
        Basic,
        Jump,
        Lava_R,
        Lava_L,
        /// <summary>
        /// Startup is pinned to 100, apart from the implicit 0–3 values.
        /// </summary>
        Startup = 100
    }

}
