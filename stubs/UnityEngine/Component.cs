// Stand-in for the engine's Component, Behaviour and MonoBehaviour (not the engine): the link to the
// GameObject, the enabled flag, coroutines. The frame loop in Engine sends the messages.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }

		public Component GetComponent(Type __type) { return _gameObject.GetComponent(__type); }

		public T[] GetComponents<T>() where T : Component { return _gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool _awoken;   // Awake has run
		internal bool _live;     // OnEnable has run, OnDisable not since
		internal bool _started;  // Start has run

		/// <summary>Turning it on or off on an active object sends OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (_destroyed || !Engine.Runs(_gameObject))
					return;
				if (value)
					Engine.WakeBehaviour(this);
				else
					Engine.SleepBehaviour(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		/// <summary>Runs the routine up to its first yield now, then on in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator __routine)
		{
			return Engine.StartCoroutine(this, __routine, null);
		}

		/// <summary>Starts the routine of that method name (no parameters), which StopCoroutine can stop.</summary>
		public Coroutine StartCoroutine(string __methodName)
		{
			MethodInfo __m = null;
			for (Type t = GetType(); __m == null && t != null; t = t.BaseType)
				__m = t.GetMethod(__methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return Engine.StartCoroutine(this, (IEnumerator)__m.Invoke(this, null), __methodName);
		}

		public void StopCoroutine(string __methodName) { Engine.StopCoroutines(this, __methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}
}
