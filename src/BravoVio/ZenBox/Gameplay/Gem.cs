/*
 * Pooled collectible that hovers and spins until the player either touches it or moves past it.
 * Refresh resets its flags and plays a grow-in that hands off to endless floating. A player
 * trigger plays a sound, adds one unit of soft currency and plays a rise-and-shrink animation.
 * Each player step instead checks whether the player is past an uncollected gem and, if so,
 * shrinks it after despawnDelay. Both paths end in Despawn, which hands the object back to the
 * level generator.
 */
using DG.Tweening;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Scripts.Effects;
using BravoVio.ZenBox.Utilities;
using System.Collections;
using UnityEngine;

namespace BravoVio.ZenBox.Gameplay
{
    public class Gem : MonoBehaviour, IPoolObject
    {
        [SerializeField] private Transform gemTransform;
        [SerializeField] private GlowEffect glow;
        [SerializeField] private float despawnDelay;

        /// <summary>
        /// Set on pickup and cleared by Refresh; it blocks both a second pickup and the step-based
        /// hide.
        /// </summary>
        private bool collected;
        /// <summary>
        /// True from Show until a hide starts, so HideGem starts at most one delayed hide per use.
        /// </summary>
        private bool isActive;

        protected virtual void OnEnable()
        {
            // The subscription is made on every enable and paired with the unsubscribe in
            // OnDisable, so a reused gem never holds two handlers.
            GameMaster.Player.Movement.OnMakeStep += TryDespawn;
        }

        protected virtual void OnDisable()
        {
            // The unsubscribe is skipped when no GameMaster instance is left to reach the player
            // through.
            if (GameMaster.Instance != null)
            {
                GameMaster.Player.Movement.OnMakeStep -= TryDespawn;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // A collected gem ignores a second entry before the collect animation ends, so it adds
            // only one unit of currency.
            if (!collected && other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                Sound.Instance.PlaySound(SoundType.Collect);
                PlayCollectAnimation();
                collected = true;
                GamestateController.Instance.TryAddSoftCurrency(1);
            }
        }

        private void PlayCollectAnimation()
        {
            // Completing and killing the running tweens stops the float and show animations before
            // the collect sequence takes over the same transform.
            gemTransform.DOKill(true);
            glow.InstantDespawn();
            var sequence = DOTween.Sequence();
            sequence.Append(gemTransform.DOLocalMoveY(1.5f, 0.4f).SetEase(Ease.OutBack));
            // Joined with the rise, this adds 0.5 to the current scale after its 0.2 s delay, so a
            // gem at scale 1 grows to 1.5; the appended step then shrinks it to zero.
            sequence.Join(gemTransform.DOScale(0.5f, 0.2f).SetRelative().SetDelay(0.2f));
            sequence.Append(gemTransform.DOScale(0f, 0.2f));
            sequence.OnComplete(Despawn);
        }

        private void TryDespawn(Vector3 playerPosition)
        {
            if (collected)
                return;

            // The gem counts as passed only when the player is beyond it on both x and z. For a
            // gem at (4, 0, 6), a step to (5, 0, 6) does nothing, while a step to (5, 0, 7) hides
            // it.
            if (playerPosition.x > transform.position.x)
            {
                if (playerPosition.z > transform.position.z)
                {
                    HideGem();
                }
            }
        }

        private void HideGem()
        {
            if (!isActive)
                return;

            isActive = false;

            StartCoroutine(DespawnWithDelay());
        }

        private IEnumerator DespawnWithDelay()
        {
            // This is a scaled-time wait, so a lowered Time.timeScale stretches it.
            yield return new WaitForSeconds(despawnDelay);

            PlayHideAnimation();
        }

        private void PlayHideAnimation()
        {
            glow.Despawn();
            gemTransform.DOKill(true);
            gemTransform.DOScale(0f, 1f).SetEase(Ease.InBounce).OnComplete(Despawn);
        }

        private void Despawn()
        {
            GameMaster.LevelGenerator.Despawn(gameObject);
        }

        public void Refresh()
        {
            // Clearing collected before Show lets the gem be picked up again and lets player steps
            // hide it.
            collected = false;
            Show();
        }

        private void Show()
        {
            isActive = true;
            // ResetGem must run before the show tween, because that tween grows the scale from the
            // zero set here up to 1.
            ResetGem();
            PlayShowAnimation();
        }

        private void PlayShowAnimation()
        {
            glow.gameObject.Activate();

            var sequence = DOTween.Sequence();
            sequence.Append(gemTransform.DOScale(1f, 1f).SetEase(Ease.OutBack));
            sequence.OnComplete(Float);
        }

        private void ResetGem()
        {
            gemTransform.DOKill(true);
            gemTransform.localPosition = Vector3.zero;
            gemTransform.localScale = Vector3.zero;
        }

        private void Float()
        {
            // Both loops are infinite and relative: one full turn every 3 s, and a 0.2 bob up and
            // back that takes 1 s each way around the rest height.
            gemTransform.DORotate(Vector3.up * 360f, 3f, RotateMode.Fast).SetRelative().SetLoops(-1).SetEase(Ease.Linear);
            gemTransform.DOLocalMoveY(0.2f, 1f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }
}
