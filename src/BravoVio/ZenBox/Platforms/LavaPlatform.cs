/*
 * Platform with a base that slowly shrinks and flames that bob up and down, both started only once
 * the platform has risen into place.
 */
using DG.Tweening;
using BravoVio.ZenBox.Extensions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BravoVio.ZenBox.Platforms
{
    public class LavaPlatform : PlatformBase
    {
        [SerializeField] private Transform basePlatform;

        [SerializeField] private List<Transform> lavaFlames = new List<Transform>();

        private void Awake()
        {
            // This runs once per instance, so a pooled lava platform keeps the same flame shapes
            // on every reuse. The thinner horizontal axis of each flame gets a random width from
            // 0.02 to 0.15, and each flame is lowered by up to 0.3 units.
            for (int i = 0; i < lavaFlames.Count; i++)
            {
                Vector3 scale = lavaFlames[i].localScale;
                float value = Random.Range(0.02f, 0.15f);
                if(scale.x < scale.z)
                {
                    scale.x = value;
                }
                else
                {
                    scale.z = value;
                }
                
                lavaFlames[i].localScale = scale;

                lavaFlames[i].position -= new Vector3(0, Random.Range(0, 0.3f), 0);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The base height goes back to 0.95 on each enable, because MoveBase leaves it at 0.5
            // after the previous use.
            Vector3 baseScale = Vector3.one;
            baseScale.y *= 0.95f;

            basePlatform.localScale = baseScale;
        }

        protected override void OnPlatformShowed()
        {
            base.OnPlatformShowed();

            MoveFlames();
            MoveBase();
        }

        private void MoveBase()
        {
            basePlatform.DOScaleY(0.5f, 3f).SetEase(Ease.Linear);
        }

        public override void Despawn()
        {
            // The flames are stopped on every call, even when the platform is already despawning.
            StopFlames();

            base.Despawn();
        }

        private void StopFlames()
        {
            // Infinite loops cannot be completed, so the flame tweens are rewound to their start
            // height and then killed; a pooled object keeps neither the loop nor the lowered flames.
            lavaFlames.ForEach(x => { x.DORewind(); x.DOKill(); });
        }

        private void MoveFlames()
        {
            for (int i = 0; i < lavaFlames.Count; i++)
            {
                // Each flame sinks 0.5 to 0.8 units below where it stands and rises back, forever.
                // The integer overload of Random.Range gives a duration of 1 to 4 seconds, and the
                // start is offset by 0.1 to 0.5 seconds.
                lavaFlames[i].DOMoveY(Random.Range(-0.8f, -0.5f), Random.Range(1, 5)).SetRelative().SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0.1f, 0.5f)).SetEase(Ease.Linear);               
            }     
        }
    }
}
