/*
 * Turns the player on each pointer down over this object, then passes the screen position to OnTap
 * subscribers; BlockInput suppresses both until UnblockInput.
 */
using BravoVio.ZenBox.Utilities;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BravoVio.ZenBox.Core
{
	public class InputController : ZenBoxSingleton<InputController>, IPointerDownHandler
	{
		public Action<Vector3> OnTap;

		private bool isBlocking;

		public void BlockInput()
		{
			isBlocking = true;
		}

		public void UnblockInput()
		{
			isBlocking = false;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (isBlocking)
				return;

			GameMaster.Player.Movement.Turn();
			OnTap?.Invoke(eventData.position);
		}
	}
}
