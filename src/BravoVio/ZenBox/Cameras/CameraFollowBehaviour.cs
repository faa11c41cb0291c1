/*
 * Moves this camera after a target across the horizontal plane and changes orthographic sizes with
 * tweens. SetTarget snaps the camera onto the target and restores the size captured in Awake.
 * After that, each Update eases the position toward the target while GameMaster reports gameplay.
 * ZoomOut, ZoomIn and ResetZoom tween every camera in the camers list. The autopilot and restart
 * methods act only on this object's camera and share one stored tween, which BreakZooming kills
 * before a new one starts.
 */
using System.Collections.Generic;
using DG.Tweening;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Cameras
{
	public class CameraFollowBehaviour : ZenBoxSingleton<CameraFollowBehaviour>
	{
		[SerializeField]
		private Tween zoomingTween;

	#region Inspector references

		[Header("Camera References")]
		[SerializeField]
		private List<Camera> camers;

		#endregion

	#region Values

		[SerializeField]
		private Vector3 offset = Vector3.zero;

		[SerializeField]
		private float followSpeed = 2.5f;

		[SerializeField]
		private float autoPilotZoomIn = 0.6f;

		[SerializeField]
		private float zoomingTime = 0.5f;

		[SerializeField]
		private float zoomOutFactor = 0.25f;

		#endregion

	#region Private fields

		private Transform target;

		private Camera myCamera;

		private float baseOrthographicSize;

		#endregion

		private void Awake()
		{
			myCamera = GetComponent<Camera>();
			// The size is captured once, so later zooms scale from it and return to it; Awake must
			// run before SetTarget or any zoom reads it.
			baseOrthographicSize = myCamera.orthographicSize;
		}


		public void SetTarget(Transform target)
		{
			this.target = target;
			transform.position = CalculateTargetPosition();
			RestartZoom();
		}


		private void Update()
		{
			FollowTarget();
		}

		private void FollowTarget()
		{
			if (!GameMaster.Instance.IsInGameplay || target == null) return;

			var targetPosition = CalculateTargetPosition();
			// Each frame closes deltaTime times followSpeed of the gap: at 60 fps and 2.5 that is
			// about 4 percent, so the camera trails and slows as it nears.
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * followSpeed);
		}

		private Vector3 CalculateTargetPosition()
		{
			// Height comes from offset.y alone, so the camera never follows the target's y.
			return new Vector3(target.position.x + offset.x, offset.y, target.position.z + offset.z);
		}

		private void OnAutoPilotStart()
		{
			BreakZooming();
			zoomingTween = myCamera.DOOrthoSize(baseOrthographicSize * autoPilotZoomIn, zoomingTime);
		}

		private void OnAutoPilotEnd()
		{
			BreakZooming();
			zoomingTween = myCamera.DOOrthoSize(baseOrthographicSize, zoomingTime);
		}

		private void RestartZoom()
		{
			BreakZooming();
			myCamera.orthographicSize = baseOrthographicSize;
		}

		private void BreakZooming()
		{
			if (zoomingTween != null)
			{
				zoomingTween.Kill();
				zoomingTween = null;
			}
		}

		public void ZoomOut()
		{
			// Each call adds zoomOutFactor to the size, so with 0.25 two calls from base 5 reach
			// 5.5, and further calls are skipped.
			if (myCamera.orthographicSize >= baseOrthographicSize + 0.5f)
				return;

			for (int i = 0; i < camers.Count; i++)
			{
				// The running tween is completed first, so the relative step builds on its end
				// size rather than on a mid-tween value.
				camers[i].DOKill(true);
				camers[i].DOOrthoSize(zoomOutFactor, 2f).SetRelative();
			}
		}

		public void ZoomIn(float time = 0.5f)
		{
			for (int i = 0; i < camers.Count; i++)
			{
				camers[i].DOKill();
				camers[i].DOOrthoSize(-0.75f, time).SetRelative().SetEase(Ease.OutCubic).SetUpdate(true);
			}
		}

		public void ResetZoom(float time = 0.5f)
		{
			for (int i = 0; i < camers.Count; i++)
			{
				camers[i].DOKill();
				camers[i].DOOrthoSize(5f, time).SetEase(Ease.InOutExpo).SetUpdate(true);
			}
		}
	}
}
