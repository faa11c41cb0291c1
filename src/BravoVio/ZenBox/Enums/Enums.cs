/*
 * Game-wide enums for collision layer categories and left/right movement direction.
 */
using System;
using UnityEngine;

namespace BravoVio.ZenBox.Enums
{
    public enum LayerType
    {
        /// <summary>
        /// Unknown is zero, so a default-initialised LayerType field reads as Unknown.
        /// </summary>
        Unknown     = 0,
        Platform    = 1,
        Trampoline  = 2,
        Player      = 3,
        Gems        = 4,
        Particle    = 5,
        Lava        = 6,
        Environment = 7,
    }
    
    public enum MovementDirection
    {
        Right,
        Left
    }

}
