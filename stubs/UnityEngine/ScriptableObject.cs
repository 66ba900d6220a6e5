// Stand-in for the engine's ScriptableObject (not the engine): a data asset that lives outside the
// scene; Resources.FindObjectsOfTypeAll finds it.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			Engine._scriptables.Add(this);
		}

		public static ScriptableObject CreateInstance(Type __type)
		{
			return (ScriptableObject)Activator.CreateInstance(__type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
