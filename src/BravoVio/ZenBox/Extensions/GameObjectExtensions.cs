/*
 * Provides null-tolerant activation helpers for GameObjects. They return quietly when the object
 * is missing or destroyed on the engine side, and call SetActive only when the current activeSelf
 * differs from the wanted state.
 */
using UnityEngine;

namespace BravoVio.ZenBox.Extensions
{
    public static class GameObjectExtensions
    {
        public static bool IsDestroyed(this object obj)
        {
            // Unity objects overload == so that a destroyed engine object equals null while the C#
            // reference still exists. A plain null reference, or any non-Unity object, gives false
            // here.
            return obj is Object unityObject && unityObject == null;
        }

        public static void Deactivate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }

            // activeSelf is the object's own flag and ignores its parents, so an object hidden
            // only by an inactive parent still gets SetActive(false).
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }

        public static void Activate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }

            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }

        /// <summary>
        /// Routes to Activate or Deactivate, which repeat the destroyed check and skip SetActive
        /// when the state already matches.
        /// </summary>
        public static void ChangeActive(this GameObject go, bool activate)
        {
            if (go == null || go.IsDestroyed())
            {
                return;
            }

            if (activate)
            {
                go.Activate();
            }
            else
            {
                go.Deactivate();
            }
        }
    }
}
