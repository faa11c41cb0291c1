/*
 * Reports a MonoBehaviour as unusable when the reference is null or when it, its Transform or its
 * GameObject is destroyed. The checks short-circuit in that order, so each later property is read
 * only after the earlier checks pass.
 */
using UnityEngine;

namespace BravoVio.ZenBox.Extensions
{
    public static class UnityObjectExtensions
    {
        public static bool Destroyed(this MonoBehaviour engineObject)
        {
            return engineObject == null ||
                   engineObject.IsDestroyed() ||
                   engineObject.transform == null ||
                   engineObject.transform.IsDestroyed() ||
                   engineObject.gameObject == null ||
                   engineObject.gameObject.IsDestroyed();
        }
    }
}
