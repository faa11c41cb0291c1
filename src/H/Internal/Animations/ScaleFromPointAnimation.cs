using DG.Tweening;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Animations
{
	/// <summary>
	/// Default window animation: grows from a point on show, shrinks to it on hide.
	/// </summary>
	public class ScaleFromPointAnimation : IWindowAnimation
	{
		readonly Transform target;
		readonly float duration;

		public ScaleFromPointAnimation(Transform target, float duration)
		{
			this.target = target;
			this.duration = duration;
		}

		public float Show()
		{
			return Scale(0f, 1f, Ease.OutBack);
		}

		public float Hide()
		{
			return Scale(1f, 0f, Ease.InBack);
		}

		float Scale(float from, float to, Ease ease)
		{
			target.DOKill();
			target.localScale = Vector3.one * from;
			target.DOScale(to, duration).SetEase(ease).SetUpdate(true);
			return duration;
		}
	}
}
