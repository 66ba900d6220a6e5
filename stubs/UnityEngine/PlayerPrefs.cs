// Stand-in for the engine's PlayerPrefs (not the engine): kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string __key) { return GetInt(__key, 0); }

		public static int GetInt(string __key, int __default)
		{
			object __value;
			return _values.TryGetValue(__key, out __value) && __value is int ? (int)__value : __default;
		}

		public static void SetInt(string __key, int __value) { _values[__key] = __value; }

		public static string GetString(string __key) { return GetString(__key, string.Empty); }

		public static string GetString(string __key, string __default)
		{
			object __value;
			return _values.TryGetValue(__key, out __value) && __value is string ? (string)__value : __default;
		}

		public static void SetString(string __key, string __value) { _values[__key] = __value; }

		public static void DeleteAll() { _values.Clear(); }
	}
}
