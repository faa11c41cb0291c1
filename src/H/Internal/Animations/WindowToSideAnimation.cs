using DG.Tweening;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Animations
{
	/// <summary>
	/// Slides a window in from, and out to, one side of the screen (by the screen width) on
	/// unscaled time. Normal does not move it.
	/// </summary>
	public class WindowToSideAnimation : IWindowAnimation
	{
		public enum Direction
		{
			Normal = 0,
			ToLeft,
			ToRight
		}

		readonly Direction direction;
		readonly float showTime;
		readonly float hideTime;
		readonly RectTransform rectTransform;
		Tween tween;

		public WindowToSideAnimation(Direction direction, float showTime, float hideTime, RectTransform rectTransform)
		{
			this.direction = direction;
			this.showTime = showTime;
			this.hideTime = hideTime;
			this.rectTransform = rectTransform;
		}

		float Offset
		{
			get
			{
				// The root canvas spans the screen.
				float width = ((RectTransform)rectTransform.root).rect.width;
				return direction == Direction.ToLeft ? -width : width;
			}
		}

		public float Show()
		{
			return Slide(true, showTime);
		}

		public float Hide()
		{
			return Slide(false, hideTime);
		}

		float Slide(bool show, float time)
		{
			tween.Kill();
			if (direction == Direction.Normal) return 0f;
			float offset = Offset;
			float to = show ? 0f : offset;
			SetX(show ? offset : 0f);
			tween = DOTween.To(() => rectTransform.anchoredPosition.x, SetX, to, time).SetUpdate(true);
			return time;
		}

		void SetX(float x)
		{
			Vector2 position = rectTransform.anchoredPosition;
			position.x = x;
			rectTransform.anchoredPosition = position;
		}
	}
}
