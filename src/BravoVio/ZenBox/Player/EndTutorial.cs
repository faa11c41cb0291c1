/*
 * Trigger at the tutorial's end. When the player enters, it marks the tutorial completed and
 * starts level generation; the next tap then deactivates it.
 */
using DG.Tweening;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Player
{
    public class EndTutorial : MonoBehaviour
    {
        private Vector3 defaultScale;

        private bool isPassed;

        [SerializeField] private float slowMotionTime = 0.5f;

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

                GameMaster.TutorialCompleted();
                // The coroutine runs on the level generator, so deactivating this object on that
                // tap does not stop level generation.
                GameMaster.LevelGenerator.StartCoroutine(GameMaster.LevelGenerator.GenerateLevelAfterTutorial());
            }
        }
    }
}
