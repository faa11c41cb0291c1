/*
 * Scatters decorative environment platforms around a freshly spawned row of gameplay platforms.
 * Spawn takes the row's first position as an anchor and makes up to maxPlatformInRow attempts,
 * each picking a random diagonal offset. An attempt is skipped when a downward ray from height 10
 * hits a collider. Otherwise a random prefab from the inherited pool is placed below the row, with
 * a yaw chosen by the offset's sign.
 */
using System.Collections.Generic;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Levels
{
    public class EnvironmentGenerator : PrefabsController
    {
        [SerializeField] private bool shouldSpawn;

        private readonly Vector3 LEFT_ROTATION  = new Vector3(0, -45, 0);
        private readonly Vector3 RIGHT_ROTATION = new Vector3(0, +45, 0);
        [SerializeField] private int maxPlatformInRow = 3;
        
        public void Spawn(List<Vector3> platformPositions)
        {
            if (!shouldSpawn)
            {
                return;
            }
            
            if (prefabs.Count == 0)
            {
                return;
            }

            if (platformPositions.Count == 0)
            {
                return;
            }

            var spawnedCount = 0;
            // Every pass counts as an attempt, including skipped ones, so fewer than
            // maxPlatformInRow platforms may appear.
            while (spawnedCount < maxPlatformInRow)
            {
                spawnedCount++;
                // The integer Range excludes its max, giving -8 to 7. The same value moves x one
                // way and z the other, so 3 places the spot at x-3 and z+3.
                var randomDirection = Random.Range(-8, 8);
                var spawnPosition = new Vector3(platformPositions[0].x - randomDirection, 10f, platformPositions[0].z + randomDirection);

                // Casts straight down from y=10 with unlimited length. Any collider under the spot
                // rejects it.
                var spawningHit = Physics.Raycast(spawnPosition, -Vector3.up, float.MaxValue);
                if (spawningHit)
                {
                    continue;
                }
                
                if (platformPositions.Contains(spawnPosition))
                {
                    continue;
                }
                
                var spawnedPrefab = Spawn<EnvironmentPlatform>(prefabs[Random.Range(0, prefabs.Count)]);
                // The integer Range gives -5 to -2. That y is used both as the platform's target
                // height and as its starting position.
                spawnedPrefab.TargetPositionY = spawnPosition.y = Random.Range(-5, -1);
                spawnedPrefab.transform.position = spawnPosition;
                // Positive offsets get a -45° yaw; zero and negative offsets get +45°.
                spawnedPrefab.transform.eulerAngles = randomDirection > 0 ? LEFT_ROTATION : RIGHT_ROTATION;
                spawnedPrefab.PlaySpawnAnimation(true);
            }
        }
    }
}
