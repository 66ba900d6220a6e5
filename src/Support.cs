using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helper functions shared by the scripts.
/// </summary>
public static class Support
{
	/// <summary>
	/// Creates a new object named after the type, with a T on it.
	/// </summary>
	public static T CreateObject<T>() where T : Component
	{
		return CreateObject<T>(typeof(T).Name);
	}
	
	/// <summary>
	/// Creates a new object with the given name and a T on it.
	/// </summary>
	public static T CreateObject<T>(string __name) where T : Component
	{
		GameObject __object = new GameObject(__name);
		return __object.AddComponent<T>();
	}
	
	/// <summary>
	/// The first active T in the scene, or null.
	/// </summary>
	public static T FindObjectOfType<T>() where T : Component
	{
		Object[] __objects = Object.FindObjectsOfType(typeof(T));
		if (__objects.Length == 0)
			return null;
		
		return (T)__objects[0];
	}
	
	/// <summary>
	/// The first active T whose object has the given name, or null.
	/// </summary>
	public static T FindObjectOfType<T>(string __name) where T : Component
	{
		Object[] __objects = Object.FindObjectsOfType(typeof(T));
		for (int i = 0; i < __objects.Length; i++)
		{
			T __component = (T)__objects[i];
			if (__component.gameObject.name == __name)
				return __component;
		}
		
		return null;
	}
	
	/// <summary>
	/// The Ts on the object and on all objects below it, inactive ones included.
	/// </summary>
	public static T[] GetComponentsInChildren<T>(GameObject __object) where T : Component
	{
		List<T> __result = new List<T>();
		AddComponentsInChildren<T>(__object.transform, __result);
		return __result.ToArray();
	}
	
	private static void AddComponentsInChildren<T>(Transform __transform, List<T> __result) where T : Component
	{
		__result.AddRange(__transform.GetComponents<T>());
		
		foreach (Transform __child in __transform)
		{
			AddComponentsInChildren<T>(__child, __result);
		}
	}
	
	/// <summary>
	/// The nearest T on the object or on one of its parents, or null.
	/// </summary>
	public static T GetComponentInParents<T>(GameObject __object) where T : Component
	{
		Transform __transform = __object.transform;
		while (__transform != null)
		{
			T __component = __transform.GetComponent<T>();
			if (__component != null)
				return __component;
			
			__transform = __transform.parent;
		}
		
		return null;
	}
	
	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 bytes of the string.
	/// </summary>
	public static string MD5Sum(string __source)
	{
		byte[] __hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(__source));
		
		StringBuilder __result = new StringBuilder();
		for (int i = 0; i < __hash.Length; i++)
		{
			__result.Append(__hash[i].ToString("x2"));
		}
		
		return __result.ToString();
	}
	
	/// <summary>
	/// Where this frame lies between the last two fixed steps: 0 at the last step, 1 a whole step
	/// later.
	/// </summary>
	public static float FixedTimeLerp()
	{
		return Mathf.Clamp01((Time.time - Time.fixedTime) / Time.fixedDeltaTime);
	}
	
	/// <summary>
	/// The multiple of __step nearest to __value.
	/// </summary>
	public static float Snap(float __value, float __step)
	{
		return Mathf.Round(__value / __step) * __step;
	}
	
	/// <summary>
	/// Snaps each axis to its own step; a step of 0 leaves that axis as it is.
	/// </summary>
	public static void Snap(ref Vector3 __value, float __stepX, float __stepY, float __stepZ)
	{
		if (__stepX != 0) __value.x = Snap(__value.x, __stepX);
		if (__stepY != 0) __value.y = Snap(__value.y, __stepY);
		if (__stepZ != 0) __value.z = Snap(__value.z, __stepZ);
	}
	
	/// <summary>
	/// The object's path from its root, root name first, e.g. "GUI/Pause/Back".
	/// </summary>
	public static string BuildFullName(Transform __transform, string __separator)
	{
		string __name = __transform.name;
		
		Transform __parent = __transform.parent;
		while (__parent != null)
		{
			__name = __parent.name + __separator + __name;
			__parent = __parent.parent;
		}
		
		return __name;
	}
}
