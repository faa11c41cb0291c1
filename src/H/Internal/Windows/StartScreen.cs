using H.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace H.Internal.Windows
{
	/// <summary>
	/// The full-screen start screen: the first press hides it and starts gameplay.
	/// </summary>
	public class StartScreen : MonoBehaviour, IPointerDownHandler
	{
		public void OnPointerDown(PointerEventData eventData)
		{
			gameObject.SetActive(false);
			HCommon.Game.StartGameplay();
		}
	}
}
