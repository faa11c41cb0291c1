/*
 * Builds a list of platform descriptions and a grid size from the children of a container.
 */
using BravoVio.ZenBox.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace BravoVio.ZenBox.Platforms
{
    public class PlatformContainer : MonoBehaviour
    {
        public IntVector size;
        public List<SortedPlatforms> stageElements = new List<SortedPlatforms>();

        public void Reset()
        {
            // Unity also calls Reset when the component is added or reset in the Inspector. Each
            // child needs a PlatformBase and a name that starts with an integer and an underscore,
            // so "12_Basic" gives sortOrder 12. At least one child is needed. The size is the last
            // child's grid position plus one on both axes, so (7, 9) gives (8, 10).
            stageElements = new List<SortedPlatforms>();

            foreach (Transform child in transform)
            {
                PlatformBase platform = child.gameObject.GetComponent<PlatformBase>();

                SortedPlatforms sortedPlatform = new SortedPlatforms();
                sortedPlatform.position = platform.Position;
                sortedPlatform.platformType = platform.Type;
                sortedPlatform.sortOrder = int.Parse(child.gameObject.name.Split('_')[0]);
                stageElements.Add(sortedPlatform);
            }

            var lastPlatform = stageElements[stageElements.Count - 1].position;
            lastPlatform.x++;
            lastPlatform.y++;

            size = lastPlatform;
        }

        [System.Serializable]
        public class SortedPlatforms
        {
            public PlatformType platformType;
            public IntVector position;
            public int sortOrder;
            /// <summary>
            /// Reset never fills these flags, so they keep their defaults.
            /// </summary>
            public bool isTutorial;
            public bool forceGem;
            public bool animated = true;
        }
    }
}
