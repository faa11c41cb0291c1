/*
 * Scales a glow in from zero when enabled, then loops a small pulse on top of its authored scale
 * until despawned. Both despawn paths complete running tweens first. Despawn then shrinks the glow
 * to zero before deactivating, while InstantDespawn deactivates at once.
 */
using DG.Tweening;
using BravoVio.ZenBox.Extensions;
using UnityEngine;

namespace BravoVio.ZenBox.Scripts.Effects
{
	public class GlowEffect : MonoBehaviour
	{

		[SerializeField]
		private float showAnimationTime = 1f;

		[SerializeField]
		private float despawnAnimationTime = 0.5f;

		Vector3 targetGlowScale;

		void Awake()
		{
			// The authored scale is recorded once, so the pop-in always ends at it, even after a
			// despawn left the scale at zero.
			targetGlowScale = transform.localScale;
		}

		void OnEnable()
		{
			gameObject.Activate();
			transform.localScale = Vector3.zero;
			// Killing the old tween stops a leftover idle loop from stacking on the new one; it is
			// not completed, which would undo the zero scale.
			transform.DOKill();
			transform.DOScale(targetGlowScale, showAnimationTime).SetEase(Ease.OutBack).OnComplete(Idle);
		}

		#region Idle Animation
		[SerializeField][Header("Idle Animation")]
		private float idleAnimationTime = 0.5f;

		[SerializeField]
		private float idleAnimationScale = 0.025f;

		private void Idle()
		{
			// The pulse adds idleAnimationScale relative to the settled scale and loops without
			// end, so only a DOKill on the transform stops it.
			transform.DOScale(idleAnimationScale, idleAnimationTime).SetRelative().SetEase(Ease.Flash, 4f, 0f).SetLoops(-1, LoopType.Restart);
		}
		#endregion

		public void InstantDespawn()
		{
			if (!gameObject.activeSelf)
				return;

			transform.DOKill(true);
			gameObject.Deactivate();

		}

		public void Despawn()
		{
			if (!gameObject.activeSelf)
				return;

			transform.DOKill(true);
			transform.DOScale(Vector3.zero, despawnAnimationTime).OnComplete(gameObject.Deactivate);
		}
	}
}
