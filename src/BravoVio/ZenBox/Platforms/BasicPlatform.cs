/*
 * Platform that shows a square marker while the player is on it and starts its own despawn when
 * the player leaves. Its Despawn replaces the base timing so the marker turns off just before the
 * platform sinks to a random spawn depth. The inherited Hide then deactivates the platform and
 * returns it to the level generator.
 */
using DG.Tweening;
using BravoVio.ZenBox.Extensions;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.ZenBox.Platforms
{
    public class BasicPlatform : PlatformBase
    {
        [SerializeField] private GameObject sqareMarker;

        private float markerAlpha;

        protected override void OnEnable()
        {
            // The marker is hidden on every enable, so a reused platform starts without it.
            sqareMarker.Deactivate();

            base.OnEnable();
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Player"))
            {
                ShowMarker();
            }
        }

        private void ShowMarker()
        {
            sqareMarker.Activate();
        }

        void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // Leaving the platform, not entering it, counts as passing: OnPlayerPass fires and
                // the despawn begins.
                OnPlayerPass?.Invoke();

                Despawn();
            }
        }

        public override void Despawn()
        {
            // This keeps the base guard but never calls base.Despawn, so only the timing below is
            // used.
            if (!IsActive)
                return;

            IsActive = false;

            StartCoroutine(DespawnWithDelay(timeToDespawn.GetRandomValue()));
        }

        private IEnumerator DespawnWithDelay(float delay)
        {
            // The random delay is split. With delay 2 s the marker hide starts at 1.5 s, the
            // marker goes off at 1.9 s, and the platform starts sinking at 2 s.
            yield return new WaitForSeconds(0.75f * delay);

            HideMarker(0.2f * delay);

            yield return new WaitForSeconds(0.25f * delay);

            HidePlatform();
        }

        private void HidePlatform()
        {
            transform.DOKill();
            transform.DOMoveY(GetSpawningPosition(), despawnAnimationTime.GetRandomValue()).SetEase(Ease.InSine).OnComplete(Hide);
        }

        private void HideMarker(float duration)
        {
            StartCoroutine(HideMarkerWithDelay(duration));
        }

        private IEnumerator HideMarkerWithDelay(float duration)
        {
            yield return new WaitForSeconds(duration);
            sqareMarker.Deactivate();
        }
    }
}
