// Stand-in for the engine's Resources (not the engine): Load returns what the host registered under
// the path, else null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		/// <summary>Host API: what Load returns for that path (an asset from Engine.BuildAsset, a texture...).</summary>
		public static void Register(string __path, Object __asset)
		{
			_assets[__path] = __asset;
		}

		internal static void Clear() { _assets.Clear(); }

		public static Object Load(string __path)
		{
			Object __asset;
			_assets.TryGetValue(__path, out __asset);
			return __asset;
		}

		/// <summary>
		/// The registered object if it is of the type; for a component type, that component of the
		/// registered GameObject (or of the registered component's GameObject).
		/// </summary>
		public static Object Load(string __path, Type __type)
		{
			Object __asset = Load(__path);
			if (__asset == null)
				return null;
			if (__type.IsInstanceOfType(__asset))
				return __asset;
			GameObject __go = __asset as GameObject;
			if (__go == null && __asset is Component)
				__go = ((Component)__asset).gameObject;
			if (__go == null)
				return null;
			if (__type == typeof(GameObject))
				return __go;
			if (typeof(Component).IsAssignableFrom(__type))
				return __go.GetComponent(__type);
			return null;
		}

		/// <summary>Every live object of the type, scene objects and assets, active or not.</summary>
		public static Object[] FindObjectsOfTypeAll(Type __type)
		{
			return Object.Collect(__type, false);
		}
	}
}
