/*
 * Polls the Animation component every half second after each enable and, once it has stopped
 * playing, deactivates or destroys the object depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;

namespace BravoVio.ZenBox.Effects
{
	[RequireComponent(typeof(Animation))]
	public class AnimationDestructor : MonoBehaviour
	{
		[SerializeField]
		private bool OnlyDeactivate;

		private Animation anim;

		void Awake()
		{
			anim = GetComponent<Animation>();
		}

		private void OnEnable()
		{
			StartCoroutine(CheckIfAlive());
		}

		IEnumerator CheckIfAlive()
		{
			while (true)
			{
				yield return new WaitForSeconds(0.5f);
				if (!anim.isPlaying)
				{
					if (OnlyDeactivate)
						gameObject.SetActive(false);
					else
						Destroy(gameObject);
					break;
				}
			}
		}
	}
}
