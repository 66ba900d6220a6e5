// Stand-in for the game engine (not the engine itself): the frame loop and the hooks that the host
// (example/ and the tests) drives in place of the engine's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game time that each frame adds (Time.deltaTime outside FixedUpdate).</summary>
		public static float frameStep = 1f / 60f;

		/// <summary>
		/// Set by the host. Application.LoadLevel and LoadLevelAdditive call it at the end of the frame
		/// with the level's name; the host creates that level's objects in it. Objects created inside it
		/// get Awake/OnEnable only after it returns, all together.
		/// </summary>
		public static System.Action<string> levelLoader;

		/// <summary>
		/// The fixed step is a constant 0.02 seconds here; Unity also defaults to 0.02 but lets
		/// Time.fixedDeltaTime be changed while running.
		/// </summary>
		internal const float fixedStep = 0.02f;

		// Simulated time.
		internal static double _time, _fixedTime, _levelLoadTime;
		internal static float _deltaTime;
		internal static int _frameCount, _fixedSteps;
		internal static bool _inFixed;

		// Every live GameObject (scene and assets), in creation order, and the live ScriptableObjects.
		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<ScriptableObject> _scriptables = new List<ScriptableObject>();

		static int _building;
		static bool _loading;
		static List<GameObject> _pendingWake = new List<GameObject>();
		static List<Object> _toDestroy = new List<Object>();
		static List<KeyValuePair<string, bool>> _loads = new List<KeyValuePair<string, bool>>();
		static Dictionary<string, int> _levelIndex = new Dictionary<string, int>();
		static List<Coroutine> _coroutines = new List<Coroutine>();

		/// <summary>Loads the first level through levelLoader now, as the player does at launch.</summary>
		public static void Boot(string __level) { LoadNow(__level, false, false); }

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			_frameCount++;
			// Each frame adds exactly frameStep to game time, however much real time has passed,
			// unlike Unity, where Time.deltaTime follows the measured length of the frame.
			_deltaTime = frameStep;
			_time += frameStep;
			Input.BeginFrame();

			RunStarts();

			while (_fixedTime + fixedStep <= _time + 1e-9)
			{
				_fixedTime += fixedStep;
				_inFixed = true;
				Broadcast(Msg.FixedUpdate);
				_fixedSteps++;
				ResumeCoroutines(typeof(WaitForFixedUpdate));
				_inFixed = false;
			}

			Broadcast(Msg.Update);
			ResumeCoroutines(null);
			Broadcast(Msg.LateUpdate);
			Broadcast(Msg.OnGUI);
			ResumeCoroutines(typeof(WaitForEndOfFrame));

			List<KeyValuePair<string, bool>> __loads = new List<KeyValuePair<string, bool>>(_loads);
			_loads.Clear();
			foreach (KeyValuePair<string, bool> __load in __loads)
				LoadNow(__load.Key, __load.Value, true);

			List<Object> __destroys = new List<Object>(_toDestroy);
			_toDestroy.Clear();
			foreach (Object __obj in __destroys)
				DestroyNow(__obj);
		}

		/// <summary>Runs frames until at least the given seconds of game time have passed.</summary>
		public static void Run(float __seconds)
		{
			double __end = _time + __seconds - 1e-6;
			while (_time < __end)
				Frame();
		}

		/// <summary>
		/// Builds an asset: every object created inside __build stays out of the scene (no messages,
		/// not found by Find or FindObjectsOfType, kept across level loads) until Instantiate copies it.
		/// The result goes to Resources.Register.
		/// </summary>
		public static T BuildAsset<T>(System.Func<T> __build) where T : Object
		{
			_building++;
			try { return __build(); }
			finally { _building--; }
		}

		/// <summary>
		/// A fresh start for the next run or test: destroys every object, and clears time, input,
		/// PlayerPrefs, registered resources, the level loader, the screen size, the player, the random
		/// sequence and the log hook.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject __go in _objects)
			{
				__go._destroyed = true;
				foreach (Component __c in __go._components)
					__c._destroyed = true;
			}
			foreach (ScriptableObject __so in _scriptables)
				__so._destroyed = true;
			_objects.Clear();
			_scriptables.Clear();
			_pendingWake.Clear();
			_toDestroy.Clear();
			_loads.Clear();
			_levelIndex.Clear();
			_coroutines.Clear();
			_building = 0;
			_loading = false;
			_time = _fixedTime = _levelLoadTime = 0;
			_deltaTime = 0;
			_frameCount = _fixedSteps = 0;
			_inFixed = false;
			levelLoader = null;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Resources.Clear();
			Screen.SetResolution(960, 640, true);
			Application.isEditor = true;
			Application.platform = RuntimePlatform.WindowsEditor;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Random.seed = 0;
			Debug.logged = null;
			Application.hasQuit = false;
			Application.lastURL = null;
			Application.lastExternalCall = null;
			Application.loadedLevelName = null;
		}

		// ---- objects ----

		internal static void Register(GameObject __go)
		{
			_objects.Add(__go);
			__go._inScene = _building == 0;
			if (_loading && __go._inScene)
			{
				__go._pendingWake = true;
				_pendingWake.Add(__go);
			}
		}

		/// <summary>True while the object's behaviours get messages: in the scene, woken, own flag on.</summary>
		internal static bool Runs(GameObject __go)
		{
			return __go._inScene && !__go._pendingWake && !__go._destroyed && __go._active;
		}

		internal static void WakeObject(GameObject __go)
		{
			for (int i = 0; i < __go._components.Count; i++)
			{
				if (!Runs(__go))
					return;
				Behaviour __b = __go._components[i] as Behaviour;
				if (__b != null)
					WakeBehaviour(__b);
			}
		}

		internal static void WakeBehaviour(Behaviour __b)
		{
			if (!__b._awoken)
			{
				__b._awoken = true;
				Call(__b, Msg.Awake, null);
			}
			if (__b._enabled && !__b._live && !__b._destroyed && Runs(__b._gameObject))
			{
				__b._live = true;
				Call(__b, Msg.OnEnable, null);
			}
		}

		internal static void SleepObject(GameObject __go)
		{
			foreach (Component __c in __go._components.ToArray())
			{
				Behaviour __b = __c as Behaviour;
				if (__b != null)
					SleepBehaviour(__b);
			}
			foreach (Coroutine __co in _coroutines)
				if (__co.owner._gameObject == __go)
					__co.done = true;
		}

		internal static void SleepBehaviour(Behaviour __b)
		{
			if (__b._live)
			{
				__b._live = false;
				Call(__b, Msg.OnDisable, null);
			}
		}

		internal static void QueueDestroy(Object __obj)
		{
			if (__obj != null && !_toDestroy.Contains(__obj))
				_toDestroy.Add(__obj);
		}

		internal static void DestroyNow(Object __obj)
		{
			if (__obj == null)
				return;
			GameObject __go = __obj as GameObject;
			Component __comp = __obj as Component;
			if (__go != null)
				DestroyGameObject(__go);
			else if (__comp is Transform)
				Debug.LogError("Can't destroy Transform component of '" + __comp.name + "'.");
			else if (__comp != null)
			{
				if (__comp._destroying)
					return;
				__comp._destroying = true;
				Farewell(__comp);
				__comp._gameObject._components.Remove(__comp);
				__comp._destroyed = true;
				StopCoroutines(__comp, null);
			}
			else
			{
				__obj._destroyed = true;
				ScriptableObject __so = __obj as ScriptableObject;
				if (__so != null)
					_scriptables.Remove(__so);
			}
		}

		static void DestroyGameObject(GameObject __go)
		{
			if (__go._destroying)
				return;
			List<GameObject> __all = new List<GameObject>();
			Subtree(__go, __all);
			foreach (GameObject __g in __all)
				__g._destroying = true;
			foreach (GameObject __g in __all)
				foreach (Component __c in __g._components.ToArray())
					Farewell(__c);
			Transform __parent = __go.transform._parent;
			if (__parent != null)
				__parent._children.Remove(__go.transform);
			foreach (GameObject __g in __all)
			{
				__g._destroyed = true;
				foreach (Component __c in __g._components)
					__c._destroyed = true;
				_objects.Remove(__g);
				_pendingWake.Remove(__g);
			}
			foreach (Coroutine __co in _coroutines)
				if (__co.owner._destroyed)
					__co.done = true;
		}

		/// <summary>OnDisable then OnDestroy, as the engine sends them to a component being destroyed.</summary>
		static void Farewell(Component __c)
		{
			Behaviour __b = __c as Behaviour;
			if (__b == null)
				return;
			SleepBehaviour(__b);
			if (__b._awoken)
				Call(__b, Msg.OnDestroy, null);
		}

		internal static void Subtree(GameObject __go, List<GameObject> __into)
		{
			__into.Add(__go);
			foreach (Transform __child in __go.transform._children.ToArray())
				Subtree(__child._gameObject, __into);
		}

		// ---- levels ----

		internal static void QueueLoad(string __name, bool __additive)
		{
			_loads.Add(new KeyValuePair<string, bool>(__name, __additive));
		}

		static void LoadNow(string __name, bool __additive, bool __notify)
		{
			if (!__additive)
			{
				foreach (GameObject __go in _objects.ToArray())
					if (__go._inScene && !__go._destroyed && __go.transform._parent == null && !__go._keep)
						DestroyGameObject(__go);
			}

			int __index;
			if (!_levelIndex.TryGetValue(__name, out __index))
			{
				__index = _levelIndex.Count;
				_levelIndex[__name] = __index;
			}

			_loading = true;
			try
			{
				if (levelLoader != null)
					levelLoader(__name);
			}
			finally
			{
				_loading = false;
			}

			if (!__additive)
			{
				Application.loadedLevelName = __name;
				_levelLoadTime = _time;
			}

			List<GameObject> __woken = new List<GameObject>(_pendingWake);
			_pendingWake.Clear();
			foreach (GameObject __go in __woken)
				__go._pendingWake = false;
			foreach (GameObject __go in __woken)
				if (Runs(__go))
					WakeObject(__go);

			if (__notify && !__additive)
			{
				foreach (Behaviour __b in LiveBehaviours())
					if (__b._awoken && !__b._destroyed && Runs(__b._gameObject))
						Call(__b, Msg.OnLevelWasLoaded, __index);
			}
		}

		// ---- messages ----

		internal enum Msg { Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy, OnLevelWasLoaded }

		static Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();

		static MethodInfo[] Messages(Type __type)
		{
			MethodInfo[] __found;
			if (_messages.TryGetValue(__type, out __found))
				return __found;
			string[] __names = Enum.GetNames(typeof(Msg));
			__found = new MethodInfo[__names.Length];
			for (Type t = __type; t != null && t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType)
			{
				foreach (MethodInfo __m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int __i = Array.IndexOf(__names, __m.Name);
					if (__i < 0)
						continue;
					ParameterInfo[] __p = __m.GetParameters();
					bool __fits = __p.Length == 0 || (__i == (int)Msg.OnLevelWasLoaded && __p.Length == 1 && __p[0].ParameterType == typeof(int));
					if (__fits && (__found[__i] == null || (__found[__i].DeclaringType == t && __p.Length == 0)))
						__found[__i] = __m;
				}
			}
			_messages[__type] = __found;
			return __found;
		}

		internal static void Call(Behaviour __b, Msg __msg, object __arg)
		{
			MethodInfo __m = Messages(__b.GetType())[(int)__msg];
			if (__m == null)
				return;
			object __result;
			try
			{
				__result = __m.Invoke(__b, __m.GetParameters().Length == 0 ? null : new object[] { __arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return;
			}
			IEnumerator __routine = __result as IEnumerator;
			if (__routine != null && __msg == Msg.Start)
				((MonoBehaviour)__b).StartCoroutine(__routine);
		}

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> __all = new List<Behaviour>();
			foreach (GameObject __go in _objects)
				if (Runs(__go))
					foreach (Component __c in __go._components)
						if (__c is Behaviour)
							__all.Add((Behaviour)__c);
			return __all;
		}

		static void RunStarts()
		{
			bool __any = true;
			while (__any)
			{
				__any = false;
				foreach (Behaviour __b in LiveBehaviours())
				{
					if (__b._started || !__b._awoken || !__b._enabled || __b._destroyed || !Runs(__b._gameObject))
						continue;
					__b._started = true;
					__any = true;
					Call(__b, Msg.Start, null);
				}
			}
		}

		static void Broadcast(Msg __msg)
		{
			foreach (Behaviour __b in LiveBehaviours())
				if (__b._started && __b._enabled && !__b._destroyed && Runs(__b._gameObject))
					Call(__b, __msg, null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour __owner, IEnumerator __routine, string __name)
		{
			Coroutine __co = new Coroutine();
			__co.owner = __owner;
			__co.routine = __routine;
			__co.methodName = __name;
			_coroutines.Add(__co);
			Step(__co);
			return __co;
		}

		internal static void StopCoroutines(Component __owner, string __name)
		{
			foreach (Coroutine __co in _coroutines)
				if (__co.owner == (object)__owner && (__name == null || __co.methodName == __name))
					__co.done = true;
		}

		static void Step(Coroutine __co)
		{
			if (__co.done)
				return;
			bool __more;
			try
			{
				__more = __co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				__more = false;
			}
			if (__co.done)
				return;
			if (!__more)
			{
				__co.done = true;
				foreach (Coroutine __waiter in __co.waiters)
					Step(__waiter);
				return;
			}

			object __yield = __co.routine.Current;
			__co.waitFrame = _frameCount;
			__co.waitFixed = _fixedSteps;
			IEnumerator __nested = __yield as IEnumerator;
			if (__nested != null)
				__yield = StartCoroutine(__co.owner, __nested, null);
			Coroutine __inner = __yield as Coroutine;
			if (__inner != null)
			{
				if (__inner.done)
					__yield = null;
				else
					__inner.waiters.Add(__co);
			}
			WaitForSeconds __seconds = __yield as WaitForSeconds;
			if (__seconds != null)
				__co.waitUntil = _time + __seconds.seconds - 1e-6;
			__co.wait = __yield;
		}

		/// <summary>
		/// Resumes the coroutines whose wait is over. __kind: WaitForFixedUpdate after a fixed step,
		/// WaitForEndOfFrame at the end of the frame, null for the rest (after Update).
		/// </summary>
		static void ResumeCoroutines(Type __kind)
		{
			foreach (Coroutine __co in _coroutines.ToArray())
			{
				if (__co.done)
					continue;
				object __wait = __co.wait;
				bool __ready;
				if (__kind == typeof(WaitForFixedUpdate))
					__ready = __wait is WaitForFixedUpdate && __co.waitFixed < _fixedSteps;
				else if (__kind == typeof(WaitForEndOfFrame))
					__ready = __wait is WaitForEndOfFrame;
				else if (__wait is WaitForFixedUpdate || __wait is WaitForEndOfFrame || __wait is Coroutine)
					__ready = false;
				else if (__wait is WaitForSeconds)
					__ready = _frameCount > __co.waitFrame && _time >= __co.waitUntil;
				else
					__ready = _frameCount > __co.waitFrame;
				if (__ready)
					Step(__co);
			}
			_coroutines.RemoveAll(c => c.done);
		}
	}
}
