/*
 * Scenery platform whose spawn always animates, whatever the flag says: it is placed at a random
 * depth and rises linearly to TargetPositionY, read at that moment.
 */
using DG.Tweening;
using UnityEngine;

namespace BravoVio.ZenBox.Platforms
{
    public class EnvironmentPlatform : PlatformBase
    {
        public float TargetPositionY { get; set; }

        public override void PlaySpawnAnimation(bool animated)
        {
            transform.DOKill(true);
            transform.position = new Vector3(transform.position.x, GetSpawningPosition(), transform.position.z);

            transform.DOMoveY(TargetPositionY, spawnAnimationTime.GetRandomValue()).SetEase(Ease.Linear).OnComplete(OnPlatformShowed);
        }
    }
}
