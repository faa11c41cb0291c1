/*
 * A serializable min/max pair. Subclasses override GetRandomValue to draw from the range, while
 * the base version always returns min.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    [Serializable]
    public class MinMaxRange<T>
    {
        public T min;
        public T max;

        /// <summary>
        /// Leaves min and max at their default values.
        /// </summary>
        public MinMaxRange()
        {
        }

        public MinMaxRange(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        public virtual T GetRandomValue()
        {
            return min;
        }
    }
}
