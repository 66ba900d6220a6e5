// Stand-in for the engine's Object (not the engine): name, destroy, instantiate, find; a destroyed
// object compares equal to null as in the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		internal bool _destroying;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }

		public HideFlags hideFlags { get; set; }

		/// <summary>Destroys the object at the end of the frame (a GameObject with its children).</summary>
		public static void Destroy(Object __obj) { Engine.QueueDestroy(__obj); }

		public static void DestroyImmediate(Object __obj) { Engine.DestroyNow(__obj); }

		/// <summary>Keeps the object (and its children) when a level loads.</summary>
		public static void DontDestroyOnLoad(Object __obj)
		{
			GameObject __go = __obj as GameObject;
			if (__go == null && __obj is Component)
				__go = ((Component)__obj).gameObject;
			if (__go != null)
				__go._keep = true;
		}

		/// <summary>
		/// A copy in the scene (named "...(Clone)") of the object's whole hierarchy, with every
		/// component; references inside the hierarchy point at the copies. Awake/OnEnable run on the
		/// active copies.
		/// </summary>
		public static Object Instantiate(Object __original)
		{
			return Clone(__original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object __original, Vector3 __position, Quaternion __rotation)
		{
			return Clone(__original, true, __position, __rotation);
		}

		/// <summary>The first active scene object of the type, else null.</summary>
		public static Object FindObjectOfType(Type __type)
		{
			Object[] __all = FindObjectsOfType(__type);
			return __all.Length > 0 ? __all[0] : null;
		}

		/// <summary>Every active scene object of the type, in an array of that element type.</summary>
		public static Object[] FindObjectsOfType(Type __type)
		{
			return Collect(__type, true);
		}

		internal static Object[] Collect(Type __type, bool __sceneOnly)
		{
			List<Object> __found = new List<Object>();
			foreach (GameObject __go in Engine._objects)
			{
				if (__sceneOnly && !(__go._inScene && __go._active))
					continue;
				if (__type.IsInstanceOfType(__go))
					__found.Add(__go);
				foreach (Component __c in __go._components)
					if (__type.IsInstanceOfType(__c))
						__found.Add(__c);
			}
			if (!__sceneOnly)
				foreach (ScriptableObject __so in Engine._scriptables)
					if (__type.IsInstanceOfType(__so))
						__found.Add(__so);
			Object[] __result = (Object[])Array.CreateInstance(__type, __found.Count);
			__found.CopyTo(__result);
			return __result;
		}

		static bool IsNull(Object __obj)
		{
			return (object)__obj == null || __obj._destroyed;
		}

		public static bool operator ==(Object __a, Object __b)
		{
			bool __aNull = IsNull(__a), __bNull = IsNull(__b);
			if (__aNull || __bNull)
				return __aNull && __bNull;
			return ReferenceEquals(__a, __b);
		}

		public static bool operator !=(Object __a, Object __b) { return !(__a == __b); }

		public static implicit operator bool(Object __obj) { return !IsNull(__obj); }

		public override bool Equals(object __other)
		{
			if (__other != null && !(__other is Object))
				return false;
			return this == (Object)__other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----

		static Object Clone(Object __original, bool __pose, Vector3 __position, Quaternion __rotation)
		{
			GameObject __root = __original as GameObject;
			if (__root == null && __original is Component)
				__root = ((Component)__original).gameObject;
			if (__root == null)
			{
				Object __copy = (Object)__original.MemberwiseClone();
				__copy._destroyed = false;
				return __copy;
			}

			List<GameObject> __sources = new List<GameObject>();
			Engine.Subtree(__root, __sources);
			Dictionary<Object, Object> __map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> __copies = new List<GameObject>();
			foreach (GameObject __src in __sources)
			{
				GameObject __go = new GameObject(__src.name);
				__go._active = __src._active;
				__go.tag = __src.tag;
				__map[__src] = __go;
				__map[__src.transform] = __go.transform;
				foreach (Component __c in __src._components)
				{
					if (__c is Transform)
						continue;
					Component __nc = (Component)Activator.CreateInstance(__c.GetType(), true);
					__nc._gameObject = __go;
					__go._components.Add(__nc);
					__map[__c] = __nc;
				}
				__copies.Add(__go);
			}

			foreach (GameObject __src in __sources)
			{
				GameObject __go = (GameObject)__map[__src];
				Transform __t = __go.transform, __st = __src.transform;
				__t._localPosition = __st._localPosition;
				__t._localRotation = __st._localRotation;
				__t._localScale = __st._localScale;
				if (__src != __root)
				{
					__t._parent = (Transform)__map[__st._parent];
					__t._parent._children.Add(__t);
				}
				foreach (Component __c in __src._components)
					if (!(__c is Transform))
						CopyFields(__c, (Component)__map[__c], __map);
			}

			__copies[0].name = __root.name + "(Clone)";
			if (__pose)
			{
				__copies[0].transform._localPosition = __position;
				__copies[0].transform._localRotation = __rotation;
			}

			foreach (GameObject __go in __copies)
				if (Engine.Runs(__go))
					Engine.WakeObject(__go);
			return __map[__original];
		}

		/// <summary>
		/// Copies a component's fields into its copy, pointing references into the copied hierarchy
		/// at the copies. Scripts copy their serialized fields only (public or [SerializeField]), as
		/// the engine does; the other fields keep the new instance's initial values.
		/// </summary>
		static void CopyFields(Component __src, Component __dst, Dictionary<Object, Object> __map)
		{
			for (Type t = __src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool __script = typeof(MonoBehaviour).IsAssignableFrom(t);
				foreach (FieldInfo __f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (__script && !((__f.IsPublic && !__f.IsDefined(typeof(NonSerializedAttribute), false)) || __f.IsDefined(typeof(SerializeField), false)))
						continue;
					__f.SetValue(__dst, Remap(__f.GetValue(__src), __map));
				}
			}
			Behaviour __b = __src as Behaviour;
			if (__b != null)
				((Behaviour)__dst)._enabled = __b._enabled;
		}

		static object Remap(object __value, Dictionary<Object, Object> __map)
		{
			Object __obj = __value as Object;
			Object __copy;
			if ((object)__obj != null && __map.TryGetValue(__obj, out __copy))
				return __copy;
			Array __array = __value as Array;
			if (__array != null && typeof(Object).IsAssignableFrom(__array.GetType().GetElementType()))
			{
				Array __new = (Array)__array.Clone();
				for (int i = 0; i < __new.Length; i++)
					__new.SetValue(Remap(__new.GetValue(i), __map), i);
				return __new;
			}
			return __value;
		}
	}
}
