// Stand-in for the Unity engine: the host's hooks that drive the frame loop, scenes, assets, input and teardown.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static float FrameTime { get; } = 1 / 60f;
		public static Vector2 ScreenSize { get; } = new(1080, 1920);
		internal static bool inFrame;
		static readonly List<Vector2> presses = new();
		static readonly HashSet<Renderer> seen = new();

		public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

		// GameObjects created inside are assets/prefabs: no messages, not found, not unloaded.
		public static IDisposable Assets()
		{
			Engine.assetDepth++;
			return new AssetScope();
		}
		sealed class AssetScope : IDisposable
		{
			bool done;
			public void Dispose() { if (!done) { done = true; Engine.assetDepth--; } }
		}

		public static void Frame()
		{
			if (inFrame) return;
			inFrame = true;
			try
			{
				Time.Advance(FrameTime);
				Input.BeginFrame();
				Engine.StartPhase();
				foreach (var p in presses.ToArray()) Deliver(p); // the event system runs after Start, before other Updates
				presses.Clear();
				Engine.UpdatePhase();
				Engine.RunCoroutines(false);
				if (Time.timeScale > 0) Physics.Step();
				Engine.RunCoroutines(true);
				Engine.ProcessDestroys();
				SceneManager.LoadPending();
				CheckVisibility();
				Input.EndFrame();
				Engine.Compact();
			}
			finally { inFrame = false; }
		}

		// Frames until that much unscaled time has passed.
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		// Pointer down at the next frame on the topmost active IPointerDownHandler whose RectTransform contains the point:
		// higher sortingOrder of its nearest Canvas first, then later in the hierarchy; none under a CanvasGroup that lets presses through.
		public static void Press(Vector2 screenPosition) => presses.Add(screenPosition);

		public static void KeyDown(KeyCode key) => Input.PressKey(key);

		static void Deliver(Vector2 p)
		{
			Input.SetMousePosition(p);
			IPointerDownHandler best = null;
			int bestOrder = int.MinValue;
			void Visit(GameObject g)
			{
				if (!g.activeInHierarchy || g.GetComponent<CanvasGroup>() is { blocksRaycasts: false }) return;
				foreach (var c in g.comps)
					if (c is IPointerDownHandler h && c.IsEnabled && g.tr is RectTransform rt && rt.rect.Contains(p))
					{
						int order = 0;
						for (var t = g.tr; t is not null; t = t.parentTransform)
							if (t.go.GetComponent<Canvas>() is Canvas cv) { order = cv.sortingOrder; break; }
						if (order >= bestOrder) (best, bestOrder) = (h, order);
					}
				foreach (var k in g.tr.kids) Visit(k.go);
			}
			foreach (var g in Engine.objects.ToArray())
				if (!g.destroyed && !g.asset && g.tr.parentTransform is null) Visit(g);
			if (best == null) return;
			try { best.OnPointerDown(new PointerEventData(p)); } catch (Exception e) { Debug.LogException(e); }
		}

		// OnBecameInvisible when a renderer that was inside the main camera's orthographic view leaves it.
		static void CheckVisibility()
		{
			var cam = Camera.main;
			if (cam == null) return;
			float hh = cam.orthographicSize, hw = hh * cam.aspect;
			var inv = Quaternion.Inverse(cam.transform.rotation);
			Vector3 cp = cam.transform.position, m0 = inv * Vector3.right, m1 = inv * Vector3.up, m2 = inv * Vector3.forward;
			foreach (var c in Engine.comps.ToArray())
			{
				if (c is not Renderer r || r.destroyed) continue;
				bool on = r.enabled && !r.go.asset && r.go.activeInHierarchy, vis = false;
				if (on)
				{
					// The world box seen from the camera: centre and half size across its x and y axes.
					var b = r.bounds;
					Vector3 v = inv * (b.center - cp), e = b.extents;
					float ex = Math.Abs(m0.x) * e.x + Math.Abs(m1.x) * e.y + Math.Abs(m2.x) * e.z;
					float ey = Math.Abs(m0.y) * e.x + Math.Abs(m1.y) * e.y + Math.Abs(m2.y) * e.z;
					vis = v.x + ex > -hw && v.x - ex < hw && v.y + ey > -hh && v.y - ey < hh;
				}
				if (vis) seen.Add(r);
				else if (seen.Remove(r) && on) Engine.Send(r.go, m => m.OnBecameInvisible);
			}
			seen.RemoveWhere(r => r.destroyed);
		}

		// What Application.Quit does: OnApplicationQuit everywhere, then OnDisable/OnDestroy teardown.
		public static void Quit()
		{
			Engine.ApplicationQuit();
			Engine.DestroyRoots(g => !g.asset);
		}

		// For tests: destroys every object (assets too) and clears scenes, time, input, resources and prefs.
		public static void Reset()
		{
			for (int i = 0; i < 3 && Engine.objects.Exists(g => !g.destroyed); i++) Engine.DestroyRoots(g => true);
			foreach (var g in Engine.objects) g.destroyed = true;
			foreach (var c in Engine.comps) c.destroyed = true;
			Engine.Clear();
			SceneManager.Reset();
			Physics.Reset();
			Time.Reset();
			presses.Clear();
			seen.Clear();
			inFrame = false;
			ResetData();
		}
	}
}
