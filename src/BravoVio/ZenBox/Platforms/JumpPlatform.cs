/*
 * Basic platform with a pressable button and a glow. On enable the button settles to local y -0.35
 * and the glow then appears. Any collider entering removes the glow at once and presses the button
 * to -0.4 before the base marker logic runs.
 */
using DG.Tweening;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Scripts.Effects;
using UnityEngine;

namespace BravoVio.ZenBox.Platforms
{
    public class JumpPlatform : BasicPlatform
    {
        [SerializeField] private GlowEffect glow;
        [SerializeField] private GameObject button;

        private Vector3 targetGlowScale;

        protected override void OnEnable()
        {
            button.transform.DOLocalMoveY(-0.35f, 0.2f).SetEase(Ease.OutBack).OnComplete(ShowMarker);

            base.OnEnable();
        }

        private void ShowMarker()
        {
            glow.gameObject.Activate();
        }

        protected override void OnTriggerEnter(Collider collider)
        {
            glow.InstantDespawn();
            button.transform.DOLocalMoveY(-0.4f, 0.2f).SetEase(Ease.OutBack);

            base.OnTriggerEnter(collider);
        }

        public override void Despawn()
        {
            // The glow fades on every Despawn call, even when the base guard then ignores the
            // call.
            glow.Despawn();

            base.Despawn();
        }
    }
}
