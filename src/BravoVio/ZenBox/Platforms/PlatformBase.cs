/*
 * Shared pooled platform behaviour. On reuse, Refresh clears the event listeners and marks the
 * platform active. A spawn then either raises OnShow at once or lifts the platform from a random
 * depth between -15 and -10 to y = 0. Platforms that despawn automatically check every player step
 * and despawn once the player is past them; the others despawn when no camera sees them. A despawn
 * waits a random delay, sinks the platform, raises OnHide, deactivates it and returns it to the
 * level generator.
 */
using DG.Tweening;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Utilities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.ZenBox.Platforms
{
    public class PlatformBase : MonoBehaviour, IPoolObject
    {
        private const float SPAWN_Y_POSITION_MIN = -15f;
        private const float SPAWN_Y_POSITION_MAX = -10f;

        public PlatformType Type;

        /// <summary>
        /// World x and z are rounded to grid coordinates, with z stored in y; a platform at (2.4,
        /// -3, 6.6) gives (2, 7).
        /// </summary>
        public IntVector Position => new IntVector(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.z));
        public bool IsActive { get; set; }

        [SerializeField] protected MinMaxFloat spawnAnimationTime = new MinMaxFloat(0.5f, 1f);
        [SerializeField] protected MinMaxFloat despawnAnimationTime = new MinMaxFloat(0.5f, 1f);
        [SerializeField] protected MinMaxFloat timeToDespawn = new MinMaxFloat(1f, 2f);
        [SerializeField] private bool despawnAutomatically = true;

        public UnityEvent OnShow;
        public UnityEvent OnPlayerPass;
        public UnityEvent OnHide;

        protected virtual void OnEnable()
        {
            if (despawnAutomatically)
            {
                GameMaster.Player.Movement.OnMakeStep += TryDespawn;
            }
        }

        protected virtual void OnDisable()
        {
            if (despawnAutomatically && GameMaster.Instance != null)
            {
                GameMaster.Player.Movement.OnMakeStep -= TryDespawn;
            }
        }

        private void OnBecameInvisible()
        {
            if (despawnAutomatically)
                return;

            Despawn();
        }

        private void TryDespawn(Vector3 playerPosition)
        {
            // A player at (3.2, 0, 5.1) despawns a platform at grid (3, 5), since 3.2 > 3 and 5.1
            // > 5; a platform at (3, 6) stays.
            if (playerPosition.x > Position.x)
            {
                if (playerPosition.z > Position.y)
                {
                    Despawn();
                }
            }
        }

        public virtual void PlaySpawnAnimation(bool animated)
        {
            if (!animated)
            {
                OnPlatformShowed();
                return;
            }

            transform.DOKill(true);
            transform.position = new Vector3(transform.position.x, GetSpawningPosition(), transform.position.z);

            // SetUpdate(true) makes the rise ignore Time.timeScale, so the tutorial slow motion
            // does not slow platforms that are coming up.
            transform.DOMoveY(0f, spawnAnimationTime.GetRandomValue()).SetEase(Ease.OutBack).OnComplete(OnPlatformShowed).SetUpdate(true);
        }

        protected virtual void OnPlatformShowed()
        {
            OnShow?.Invoke();
        }

        public virtual void Despawn()
        {
            // Repeated step events start only one delayed despawn, and nothing happens until
            // Refresh has set IsActive.
            if (!IsActive)
                return;

            IsActive = false;

            StartCoroutine(DespawnWithDelay(timeToDespawn.GetRandomValue()));
        }

        private IEnumerator DespawnWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);

            // Killing without completion stops a spawn rise where it is, so the sinking starts
            // from the current height.
            transform.DOKill();
            transform.DOMoveY(GetSpawningPosition(), despawnAnimationTime.GetRandomValue()).SetEase(Ease.InSine).OnComplete(Hide);
        }

        protected void Hide()
        {
            OnHide?.Invoke();

            gameObject.Deactivate();

            GameMaster.LevelGenerator.Despawn(gameObject);
        }

        protected float GetSpawningPosition()
        {
            return UnityEngine.Random.Range(SPAWN_Y_POSITION_MIN, SPAWN_Y_POSITION_MAX);
        }

        public void Refresh()
        {
            // Removing the runtime listeners here keeps handlers from the previous use from firing
            // on this one.
            OnShow.RemoveAllListeners();
            OnHide.RemoveAllListeners();
            OnPlayerPass.RemoveAllListeners();

            IsActive = true;
        }
    }
}
