// Stand-in for the engine's GameObject (not the engine): components, the own active flag of this
// engine generation, Find by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _inScene;
		internal bool _pendingWake;
		internal bool _keep;
		Transform _transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string __name)
		{
			name = __name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// This object's own flag: a child keeps its own when the parent's changes. Turning it on wakes
		/// the behaviours (Awake the first time, OnEnable); turning it off sends OnDisable and stops
		/// the object's coroutines.
		/// </summary>
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value)
					return;
				_active = value;
				if (!_inScene || _pendingWake || _destroyed)
					return;
				if (value)
					Engine.WakeObject(this);
				else
					Engine.SleepObject(this);
			}
		}

		/// <summary>Sets the active flag of this object and of every object under it.</summary>
		public void SetActiveRecursively(bool __state)
		{
			List<GameObject> __all = new List<GameObject>();
			Engine.Subtree(this, __all);
			foreach (GameObject __go in __all)
				__go.active = __state;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the component, and first the ones its [RequireComponent] names that are missing. On an
		/// active scene object outside level loading its Awake and OnEnable run at once.
		/// </summary>
		public Component AddComponent(Type __type)
		{
			foreach (RequireComponent __req in __type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(__req.m_Type0) == null)
					AddComponent(__req.m_Type0);
			Component __c = (Component)Activator.CreateInstance(__type, true);
			__c._gameObject = this;
			_components.Add(__c);
			Behaviour __b = __c as Behaviour;
			if (__b != null && Engine.Runs(this))
				Engine.WakeBehaviour(__b);
			return __c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type __type)
		{
			foreach (Component __c in _components)
				if (__type.IsInstanceOfType(__c))
					return __c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> __found = new List<T>();
			foreach (Component __c in _components)
				if (__c is T)
					__found.Add((T)__c);
			return __found.ToArray();
		}

		/// <summary>
		/// The first active scene object with that name. A name with '/' is a path that must match the
		/// end of the object's path from its root; a leading '/' means from the root.
		/// </summary>
		public static GameObject Find(string __name)
		{
			bool __fromRoot = __name.StartsWith("/");
			string[] __parts = __name.Trim('/').Split('/');
			foreach (GameObject __go in Engine._objects)
			{
				if (!__go._inScene || !__go._active || __go._destroyed)
					continue;
				Transform __t = __go.transform;
				int i = __parts.Length - 1;
				while (i >= 0 && __t != null && __t._gameObject.name == __parts[i])
				{
					__t = __t._parent;
					i--;
				}
				if (i < 0 && (!__fromRoot || __t == null))
					return __go;
			}
			return null;
		}
	}
}
