// Stand-in for the Unity engine: ScriptableObject (data assets created in code).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		// Serialized fields are filled as Unity would.
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.Fill(so, 0);
			return so;
		}
	}
}
