/*
 * An integer grid coordinate.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Utilities
{
    [Serializable]
    public struct IntVector
    {
        private const float DEFAULT_PLATFORM_Y_POSITION = 0f;
        public int x;
        public int y;

        public IntVector(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void Set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// x maps to world X and y to world Z at height 0, e.g. (2, 5) becomes (2, 0, 5).
        /// </summary>
        public Vector3 ToPositionVector()
        {
            return new Vector3(x, DEFAULT_PLATFORM_Y_POSITION, y);
        }
    }
}
