// Stand-in for the Unity engine: UnityEngine.Events delegates and UnityEvent.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners added from code only (Unity's runtime listeners), which Instantiate does not copy.
	[Serializable]
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void RemoveAllListeners() => calls = null;
		public void Invoke() => calls?.Invoke();
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) => calls += call;
		public void RemoveAllListeners() => calls = null;
		public void Invoke(T0 arg0) => calls?.Invoke(arg0);
	}
}
