/*
 * Keeps a splash up until the scenes service reports a loaded scene, then triggers its Hide
 * animation; once told that the animation ended, it destroys either the whole root or only its own
 * object.
 */
using UnityEngine;

namespace H.Internal.Windows
{
	public class HubSplashScene : MonoBehaviour
	{
		[SerializeField] private Animator animator;
		[SerializeField] private bool clearRoot = true;

		private void Start()
		{
			HInternal.Scenes.OnSceneLoaded += OnAppInitialized;
		}

		private void OnAppInitialized(string sceneName)
		{
			// Unsubscribing first means the trigger fires for one scene load only.
			HInternal.Scenes.OnSceneLoaded -= OnAppInitialized;
			animator.SetTrigger("Hide");
		}

		public void OnAnimationEnded()
		{
			Object.Destroy(clearRoot ? transform.root.gameObject : gameObject);
		}
	}
}
