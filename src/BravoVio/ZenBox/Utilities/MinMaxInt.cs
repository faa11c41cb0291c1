/*
 * An int range whose random value includes both ends.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    [Serializable]
    public class MinMaxInt : MinMaxRange<int>
    {
        public override int GetRandomValue()
        {
            // Unity's int Random.Range excludes the upper bound, so adding 1 lets max occur, e.g.
            // min 1 and max 3 give 1, 2 or 3.
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
}
