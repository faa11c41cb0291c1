/*
 * Shows a tutorial hint on a platform. The platform type sets the text and which circle sprites
 * stay visible. The hint stays invisible at zero scale until a random real-time delay passes. It
 * fires the "passed" animator trigger when the player enters its collider (never for Startup-type
 * hints) or when a completed step lands past it. While enabled, it listens to the player's step
 * event.
 */
using System.Collections;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Player
{
    public class StaticTutorialBehaviour : MonoBehaviour
    {
        private const string PASS_TRIGGER = "passed";
        private const string START_INFO = "TAP TO START";
        private const string TURN_INFO = "TAP TO TURN";
        private const string JUMP_INFO = "TAP TO JUMP";
        private const string CONTINUE_INFO = "TAP TO CONTINUE";

        [SerializeField]
        private TextMesh tutorialText;
        [SerializeField]
        private SpriteRenderer tutorialCircle;
        [SerializeField]
        private SpriteRenderer tutorialCirceFilled;

        private bool showCircle;
        private bool isActive;
        private PlatformType tutorialType;
        private Animator anim;

        /// <summary>
        /// Types other than Startup, Basic and Jump leave the hint unchanged.
        /// </summary>
        public void ShowTutorial(PlatformType type)
        {
            tutorialType = type;
            switch (type)
            {
                case PlatformType.Startup:
                    InitStartupTutorial();
                    break;
                case PlatformType.Basic:
                    InitTurnTutorial();
                    break;
                case PlatformType.Jump:
                    InitJumpTutorial();
                    break;
            }
        }

        public void ShowContinueTutorial()
        {
            // Reuses the Startup type so the player entering the collider does not fire the pass
            // trigger.
            tutorialType = PlatformType.Startup;
            tutorialText.text = CONTINUE_INFO;
            tutorialCircle.gameObject.Deactivate();
            tutorialCirceFilled.gameObject.Deactivate();
        }

        /// <summary>
        /// Hides only the filled circle and keeps the outline. The turn hint keeps both circles.
        /// </summary>
        private void InitJumpTutorial()
        {
            tutorialText.text = JUMP_INFO;            
            tutorialCirceFilled.gameObject.Deactivate();
        }

        private void InitTurnTutorial()
        {
            tutorialText.text = TURN_INFO;
        }

        private void InitStartupTutorial()
        {
            tutorialText.text = START_INFO;
            tutorialCircle.gameObject.Deactivate();
            tutorialCirceFilled.gameObject.Deactivate();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                if (tutorialType == PlatformType.Startup)
                {
                    return;
                }
                anim.SetTrigger(PASS_TRIGGER);
            }
        }

        /// <summary>
        /// Starts at zero scale so nothing shows until the delay coroutine finishes.
        /// </summary>
        private void Awake()
        {
            anim = GetComponent<Animator>();
            transform.localScale = Vector3.zero;
            StartCoroutine(StartAnimationWithDelay());
        }

        private IEnumerator StartAnimationWithDelay()
        {
            anim.enabled = false;
            // Uses real time so the wait still ends while timeScale is slowed. The random 0.5–1.5
            // s delay staggers several hints.
            yield return new WaitForSecondsRealtime(Random.Range(0.5f, 1.5f));
            transform.localScale = Vector3.one;
            anim.enabled = true;
        }

        /// <summary>
        /// Re-arms the hint each time it is enabled, so it can pass again after being reused.
        /// </summary>
        protected virtual void OnEnable()
        {
            isActive = true;
            GameMaster.Player.Movement.OnMakeStep += TryDespawn;
        }

        protected virtual void OnDisable()
        {
            // Skips unsubscribing when no GameMaster instance exists.
            if (GameMaster.Instance != null)
            {
                GameMaster.Player.Movement.OnMakeStep -= TryDespawn;  
            }
        }

        private void TryDespawn(Vector3 playerPosition)
        {
            // The player counts as past once it is beyond the hint on either X or Z. isActive lets
            // the trigger fire only once per enable.
            if (playerPosition.x > transform.position.x || playerPosition.z > transform.position.z)
            {
                if (!isActive)
                {
                    return;
                }
                isActive = false;
                anim.SetTrigger(PASS_TRIGGER);
            }
        }

        private void Hide()
        {
            gameObject.Deactivate();
        }
    }
}
