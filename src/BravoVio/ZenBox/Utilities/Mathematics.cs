/*
 * Holds a percent-chance roll.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    public static class Mathematics
    {
        /// <summary>
        /// Returns true with a chanceValue-percent probability, e.g. 25 is true about one call in
        /// four. Values close to 0 always give false and values close to 100 always give true,
        /// before any roll.
        /// </summary>
        public static bool IsInPercentRange(float chanceValue)
        {
            if (Mathf.Approximately(0, chanceValue))
            {
                return false;
            }
            if (Mathf.Approximately(100, chanceValue))
            {
                return true;
            }
            return UnityEngine.Random.Range(0f, 100f) < chanceValue;
        }
    }
}
