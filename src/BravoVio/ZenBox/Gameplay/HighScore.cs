/*
 * Shows a floating best-score marker whose text pops in and whose glow squares pulse in a loop
 * while it is enabled. The trigger fires GameMaster's best-score event when an object on the
 * Player layer touches it. The component listens to that same event, so touching it plays the hide
 * animation and then destroys the marker. It subscribes in OnEnable and unsubscribes in OnDisable,
 * so the handler is never left registered after the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Gameplay
{
    public class HighScore : MonoBehaviour
    {
        [SerializeField]
        private TextMesh bestScoreText;
        [SerializeField]
        private List<SpriteRenderer> glowSqares;
        [SerializeField]
        private SpriteRenderer glowMarker;
        [SerializeField]
        private float animationTime = 1f;
        private bool isActive;
        private Vector3 targetScale;
        private Sequence glowSequence;

        protected virtual void OnEnable()
        {
            GameMaster.Instance.OnBestScorePassed += PlayerOnHighScore;
            Show();
        }

        protected virtual void OnDisable()
        {
            // Unsubscribing is skipped when no GameMaster instance exists any more.
            if(GameMaster.Instance != null)
            {
                GameMaster.Instance.OnBestScorePassed -= PlayerOnHighScore;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                Sound.Instance.PlaySound(SoundType.Collect);
                GameMaster.Instance.OnBestScorePassed.Invoke();
            }
        }

        private void PlayerOnHighScore()
        {
            StartCoroutine(Hide());
        }

        /// <summary>
        /// The wait uses real time, so a changed time scale does not delay destruction. It matches
        /// the 0.5 s text shrink, so the 0.6 s glow fade is cut short by Destroy.
        /// </summary>
        IEnumerator Hide()
        {
            glowMarker.gameObject.Deactivate();
            bestScoreText.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
            for (int i = 0; i < glowSqares.Count; i++)
            {
                var glowSquare = glowSqares[i];
                CreateHideSequence(glowSquare);
            }
            yield return new WaitForSecondsRealtime(0.5f);
            Destroy(gameObject);
        }


        /// <summary>
        /// Stops the looping tweens started by GlowAnimation first, then sets alpha back to 1 so
        /// every square fades out from fully visible.
        /// </summary>
        void CreateHideSequence(SpriteRenderer glowSquare)
        {
            glowSquare.transform.DOKill();
            glowSquare.DOKill();
            var currentColor = glowSquare.color;
            currentColor.a = 1f;
            glowSquare.color = currentColor;
            glowSquare.transform.DOScale(1.5f, 0.5f).SetEase(Ease.OutExpo);
            glowSquare.DOFade(0f, 0.6f).SetEase(Ease.OutQuad);
        }


        void Show()
        {
            bestScoreText.transform.DOKill(true);
            // From() animates the scale from 0 up to its current value. DOKill(true) completes any
            // running tween first, so that target is the full scale and not a half-shrunk one.
            bestScoreText.transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutBack).OnComplete(GlowAnimation);
        }

        void GlowAnimation()
        {
            // SetRelative makes the text bob 0.1 above its current local Y, yoyoing forever.
            bestScoreText.transform.DOLocalMoveY(0.1f, 1f).SetEase(Ease.OutBounce).SetRelative().SetLoops(-1,LoopType.Yoyo);
            for (int i = 0; i < glowSqares.Count; i++)
            {
                var glowSquare = glowSqares[i];
                glowSquare.gameObject.Activate();
                // Each square starts later by i * animationTime / count. For example, with 4
                // squares and animationTime 1 the delays are 0, 0.25, 0.5 and 0.75, so the pulses
                // are evenly spaced.
                glowSquare.transform.DOLocalMoveZ(1.3f, animationTime)
                     .SetEase(Ease.Linear).SetDelay(i * animationTime / glowSqares.Count)
                     .SetLoops(-1, LoopType.Restart);
                glowSquare.DOFade(0f, animationTime).SetEase(Ease.Linear).SetDelay(i * animationTime / glowSqares.Count).SetLoops(-1,LoopType.Restart);
            }
        }
    }
}
