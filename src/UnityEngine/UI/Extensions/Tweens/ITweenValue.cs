/*
 * Internal contract for a tweenable value. It exposes a duration and an ignoreTimeScale flag, and
 * can report whether its target is valid. It also gets a callback when the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;


namespace UnityEngine.UI.Extensions.Tweens
{
    internal interface ITweenValue
    {
        /// <summary>
        /// Receives the tween's progress as a float percentage.
        /// </summary>
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
        void Finished();
    }
}
