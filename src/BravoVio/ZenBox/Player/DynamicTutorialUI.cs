/*
 * Tutorial panel that shows the text raised by ShowDynamicTutorial and shows a finish message when
 * FinishTutorial fires. Any tap hides both.
 */
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BravoVio.ZenBox.Player
{
    public class DynamicTutorialUI : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private Text tutorialInfo;
        [SerializeField] private Text tutorialEndText;

        private void Awake()
        {
            GameMaster.Instance.ShowDynamicTutorial += Show;
            GameMaster.Instance.FinishTutorial += ShowFinishInfo;

            InputController.Instance.OnTap += Hide;

            // Both start hidden until one of the events shows them.
            panel.Deactivate();
            tutorialEndText.gameObject.Deactivate();
        }

        private void OnDestroy()
        {
            // Each singleton is checked on its own, so the handlers are still removed from
            // whichever one remains.
            if (GameMaster.Instance != null)
            {
                GameMaster.Instance.ShowDynamicTutorial -= Show;
                GameMaster.Instance.FinishTutorial -= ShowFinishInfo;
            }

            if (InputController.Instance != null)
            {
                InputController.Instance.OnTap -= Hide;
            }
                
        }

        private void ShowFinishInfo()
        {
            tutorialEndText.text = "TUTORIAL FINISHED";
            tutorialEndText.gameObject.Activate();
        }

        private void Hide(Vector3 tapPosition)
        {
            panel.Deactivate();
            tutorialEndText.gameObject.Deactivate();
        }

        private void Show(string text)
        {
            tutorialInfo.text = text;
            panel.Activate();
        }
    }
}
