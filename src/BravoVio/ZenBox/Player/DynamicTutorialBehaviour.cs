/*
 * Trigger that turns play into a tutorial pause. When the player enters, it switches movement to
 * tutorial mode and raises ShowDynamicTutorial with the text chosen by SetText. It also blocks
 * input briefly, eases Time.timeScale to 0.2, slows the music and zooms the camera in. After that,
 * the next tap deactivates the trigger.
 */
using DG.Tweening;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.ZenBox.Player
{
    public class DynamicTutorialBehaviour : MonoBehaviour
    {
        private const string START_INFO = "TAP ANYWHERE TO START";
        private const string TURN_INFO = "TAP ANYWHERE TO TURN";
        private const string JUMP_INFO = "TAP ANYWHERE TO JUMP";

        [SerializeField] private float slowMotionTime = 0.5f;
        [SerializeField] private float delay = 0.1f;
        private bool isPassed;

        private string tutorialInfo;

        private void Awake()
        {
            InputController.Instance.OnTap += Hide;
        }

        private void Hide(Vector3 tapPosition)
        {
            // Taps made before the player reaches the trigger are ignored.
            if (isPassed)
            {
                gameObject.Deactivate();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                isPassed = true;

                GameMaster.Player.Movement.SetTutorialBehaviour();
                GameMaster.Instance.ShowDynamicTutorial.Invoke(tutorialInfo);

                StartCoroutine(BlockInput());

                // Completing any earlier slow-motion tween first keeps two tweens from driving
                // timeScale at once; the shared id is how it is found.
                DOTween.Kill("Slowmotion", true);
                DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0.2f, slowMotionTime).SetId("Slowmotion").SetEase(Ease.OutCubic);
                Sound.Instance.SlowDownMusic();

                CameraFollowBehaviour.Instance.ZoomIn(slowMotionTime);
            }
        }

        private IEnumerator BlockInput()
        {
            InputController.Instance.BlockInput();
            // A realtime wait keeps the block at delay seconds of real time while timeScale drops.
            yield return new WaitForSecondsRealtime(delay);
            InputController.Instance.UnblockInput();
        }

        public void SetText(PlatformType platformType)
        {
            // Types other than these three keep the earlier text, which is null if none was ever
            // set.
            switch (platformType)
            {
                case PlatformType.Basic:
                    tutorialInfo = TURN_INFO;
                    break;
                case PlatformType.Jump:
                    tutorialInfo = JUMP_INFO;
                    break;
                case PlatformType.Startup:
                    tutorialInfo = START_INFO;
                    break;
            }
        }
    }
}
