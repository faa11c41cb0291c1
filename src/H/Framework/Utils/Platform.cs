/*
 * Enumerates the two mobile target platforms, Android and iOS.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace H.Framework.Utils
{
    public enum Platform
    {
        Android,
        iOS
    }
}
