// Stand-in for the Unity engine: Animator, Animation and ParticleSystem as timers on scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[Serializable] public class Clip { public string trigger, eventMethod; public float length; }
		[SerializeField] List<Clip> clips = new();
		List<(Clip clip, float left)> running;

		// Stand-in only: SetTrigger(trigger) sends eventMethod (SendMessage) to this GameObject after length scaled seconds.
		public void AddClip(string trigger, float length, string eventMethod) =>
			clips.Add(new Clip { trigger = trigger, length = length, eventMethod = eventMethod });

		public void SetTrigger(string name)
		{
			running ??= new();
			foreach (var c in clips)
				if (c.trigger == name && !running.Exists(r => r.clip == c)) running.Add((c, c.length));
		}

		// Only while enabled and active, so disabling freezes it.
		void Update()
		{
			if (running == null || running.Count == 0) return;
			var due = new List<Clip>();
			for (int i = running.Count - 1; i >= 0; i--)
			{
				var r = running[i];
				r.left -= Time.deltaTime;
				if (r.left <= 0) { due.Insert(0, r.clip); running.RemoveAt(i); }
				else running[i] = r;
			}
			foreach (var c in due)
				if (!string.IsNullOrEmpty(c.eventMethod) && this != null) gameObject.SendMessage(c.eventMethod);
		}
	}

	public class Animation : Behaviour
	{
		// Stand-in: the clip length in seconds.
		public float length;
		float left;
		public bool isPlaying => left > 0;
		public bool Play() { left = length; return true; }
		void OnEnable() => Play();
		void Update() { if (left > 0) left -= Time.deltaTime; }
	}

	public class ParticleSystem : Component
	{
		// Stand-in: seconds the system stays alive after it is enabled or played.
		public float duration = 5;
		float left;
		public void Play() => left = duration;
		public bool IsAlive(bool withChildren) => left > 0 || withChildren && ChildAlive(transform);
		static bool ChildAlive(Transform t)
		{
			foreach (Transform c in t)
			{
				var ps = c.GetComponent<ParticleSystem>();
				if (ps != null && ps.left > 0 && c.gameObject.activeInHierarchy || ChildAlive(c)) return true;
			}
			return false;
		}
		void OnEnable() => Play();
		void Update() { if (left > 0) left -= Time.deltaTime; }
	}
}
