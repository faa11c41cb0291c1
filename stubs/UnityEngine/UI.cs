// Stand-in for the Unity engine: UnityEngine.UI components (Graphic, Text, Image, Button, ScrollRect), Canvas and CanvasGroup.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// State is kept in public fields so that Instantiate copies it.
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	// Clicked by a press (EngineHost.Press) on it while interactable and active.
	public class Button : UIBehaviour, IPointerDownHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new();
		public bool interactable = true;
		public virtual void OnPointerDown(PointerEventData eventData) { if (interactable && IsActive()) onClick.Invoke(); }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public float verticalNormalizedPosition = 1;
		public Vector2 velocity;
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	// Presses pass through the objects under a CanvasGroup whose blocksRaycasts is off.
	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts = true;
	}
}
