/*
 * Adds a development button that flips the global ForceTutorial flag on each press; the flag
 * starts false.
 */
using UnityEngine;
using H.Common;

namespace BravoVio.ZenBox.Utilities
{
    public class ConsoleManager : MonoBehaviour
    {
        static string info;

        /// <summary>
        /// Registers the button each time this component is enabled.
        /// </summary>
        void OnEnable()
        {
            HCommon.Development.AddDevelopmentButton("Force tutorial", () => ConsoleParameters.ForceTutorial = !ConsoleParameters.ForceTutorial);
        }
    }

    public static class ConsoleParameters
    {
        public static bool ForceTutorial { get; set; }
    }
}
