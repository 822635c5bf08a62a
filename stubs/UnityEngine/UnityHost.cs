// Stand-in for the Unity engine (UnityEngine): UnityHost, the player loop the example host drives (scenes, frames, keys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public int frame; public bool done; }
		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public bool done; }

		const float FixedStep = 0.02f;

		// Scene objects and their components, in creation order.
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _components = new List<Component>();
		static readonly List<MonoBehaviour> _unawoken = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _unstarted = new List<MonoBehaviour>();
		internal static readonly List<Object> _pendingDestroy = new List<Object>();
		internal static readonly List<Routine> _routines = new List<Routine>();
		internal static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static bool _building;
		static string _nextScene;
		static AsyncOperation _nextSceneOperation;
		internal static double _time;
		internal static int _frame;
		static double _fixedTime;

		public static bool quit;
		public static System.Random random = new System.Random();

		public static void RegisterScene(string name, Action builder) { _scenes[name] = builder; }

		/// <summary>A root object that is an asset: no lifecycle, not found; children parented under it are asset parts.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go._asset = true;
			return go;
		}

		public static void RegisterPrefab(string path, GameObject prefab) { _prefabs[path] = prefab; }

		/// <summary>Switches now, as a finished LoadLevelAsync.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.transform._parent == null && !go._keep)
					DestroyNow(go);
			}
			Compact();
			Application.loadedLevelName = name;
			_building = true;
			try
			{
				_scenes[name]();
			}
			finally
			{
				_building = false;
			}
			WakeAll();
		}

		internal static void LoadSceneAtEndOfFrame(string name, AsyncOperation operation)
		{
			_nextScene = name;
			_nextSceneOperation = operation;
		}

		public static void Seed(int seed) { random = new System.Random(seed); }

		public static void PressKey(KeyCode key) { _nextKeys.Add(key); }

		public static IEnumerable<GameObject> AllObjects() { return _objects.FindAll(go => !go._destroyed); }

		/// <summary>Components of type T on scene objects active in hierarchy, in creation order.</summary>
		internal static IEnumerable<T> ActiveComponents<T>()
		{
			for (int i = 0; i < _components.Count; i++)
			{
				Component c = _components[i];
				if (c is T && !c._destroyed && c.gameObject.activeInHierarchy)
					yield return (T)(object)c;
			}
		}

		/// <summary>Frames of 1/60 s; stops once Application.Quit was called.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		public static void Frame(float dt = 1f / 60f)
		{
			_frame++;
			_time += dt;
			Time.time = (float)_time;
			_keys = _nextKeys;
			_nextKeys = new HashSet<KeyCode>();

			_fixedTime += dt;
			// Every pending fixed step runs within one frame, with no upper limit like Unity's
			// maximum allowed timestep. For example, Frame(0.1f) runs five FixedUpdate and trigger
			// passes.
			while (_fixedTime >= FixedStep - 1e-6)
			{
				_fixedTime -= FixedStep;
				Time.deltaTime = FixedStep;
				RunStarts();
				CallAll("FixedUpdate");
				Physics2D.TriggerPass();
			}
			Time.deltaTime = dt;
			RunStarts();
			CallAll("Update");
			StepRoutines();
			Animator.StepAll(dt);
			CallAll("LateUpdate");

			for (int i = 0; i < _pendingDestroy.Count; i++)
				DestroyNow(_pendingDestroy[i]);
			_pendingDestroy.Clear();
			Compact();
			if (_nextScene != null)
			{
				string name = _nextScene;
				AsyncOperation operation = _nextSceneOperation;
				_nextScene = null;
				_nextSceneOperation = null;
				LoadScene(name);
				operation.isDone = true;
				operation.progress = 1f;
			}
			_keys.Clear();
		}

		/// <summary>Destroys every scene object (kept ones too) and clears what is pending.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects)
				MarkDestroyed(go);
			_objects.Clear();
			_components.Clear();
			_unawoken.Clear();
			_unstarted.Clear();
			_pendingDestroy.Clear();
			_routines.Clear();
			_invokes.Clear();
			_keys.Clear();
			_nextKeys.Clear();
			_nextScene = null;
			_nextSceneOperation = null;
			_time = 0;
			_fixedTime = 0;
			_frame = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			quit = false;
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
			Social.Active = null;
			Physics2D.ResetForHost();
		}

		// --- object bookkeeping ---

		internal static void Enter(GameObject go)
		{
			_objects.Add(go);
			foreach (Component c in go._components)
				Enter(c);
			foreach (Transform child in go.transform._children)
				Enter(child.gameObject);
		}

		internal static void Enter(Component c)
		{
			_components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				_unawoken.Add(b);
				_unstarted.Add(b);
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			go._asset = true;
			_objects.Remove(go);
			foreach (Component c in go._components)
			{
				_components.Remove(c);
				_unawoken.Remove(c as MonoBehaviour);
				_unstarted.Remove(c as MonoBehaviour);
			}
			foreach (Transform child in go.transform._children)
				MakeAsset(child.gameObject);
		}

		static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
				return;
			// Neither OnDisable nor OnDestroy is sent here for a destroyed component or object,
			// unlike Unity.
			Component c = obj as Component;
			if (c != null)
			{
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.transform._parent != null)
				go.transform._parent._children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go._destroyed = true;
			foreach (Component c in go._components)
				c._destroyed = true;
			foreach (Transform child in go.transform._children)
				MarkDestroyed(child.gameObject);
		}

		static void Compact()
		{
			_objects.RemoveAll(o => o._destroyed);
			_components.RemoveAll(c => c._destroyed);
			_unawoken.RemoveAll(c => c._destroyed);
			_unstarted.RemoveAll(c => c._destroyed);
		}

		// --- lifecycle ---

		/// <summary>Awake for every behaviour whose object is now active (deferred while a scene builds).</summary>
		internal static void WakeAll()
		{
			if (_building)
				return;
			// Only Awake is sent here, while Unity follows Awake with OnEnable for an enabled
			// behaviour.
			foreach (MonoBehaviour b in _unawoken.ToArray())
			{
				if (b._awoken || b._destroyed || !b.gameObject.activeInHierarchy)
					continue;
				b._awoken = true;
				Call(b, "Awake", null);
			}
			_unawoken.RemoveAll(b => b._awoken);
		}

		static void RunStarts()
		{
			for (int i = 0; i < _unstarted.Count; i++)
			{
				MonoBehaviour b = _unstarted[i];
				if (b._awoken && !b._started && !b._destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					b._started = true;
					Call(b, "Start", null);
				}
			}
			_unstarted.RemoveAll(b => b._started);
		}

		static void CallAll(string message)
		{
			int count = _components.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour b = _components[i] as MonoBehaviour;
				if (b != null && b._started && b.enabled && !b._destroyed && b.gameObject.activeInHierarchy)
					Call(b, message, null);
			}
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Routine r in _routines)
			{
				if (!r.owner.gameObject.activeInHierarchy)
					r.done = true;
			}
		}

		static void StepRoutines()
		{
			int count = _routines.Count;
			for (int i = 0; i < count; i++)
			{
				Routine r = _routines[i];
				if (r.done || r.frame == _frame)
					continue;
				if (r.owner._destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					r.done = true;
					continue;
				}
				AsyncOperation operation = r.routine.Current as AsyncOperation;
				// Only an unfinished AsyncOperation holds a coroutine back. Any other yielded
				// value, a yielded IEnumerator included, resumes it on the next frame, whereas
				// Unity first runs a yielded IEnumerator as a nested coroutine.
				if (operation != null && !operation.isDone)
					continue;
				r.frame = _frame;
				r.done = !Step(r);
			}
			_routines.RemoveAll(r => r.done);

			count = _invokes.Count;
			for (int i = 0; i < count; i++)
			{
				Invocation v = _invokes[i];
				if (v.done || v.due > _time + 1e-6)
					continue;
				v.done = true;
				if (!v.owner._destroyed)
					Call(v.owner, v.method, null);
			}
			_invokes.RemoveAll(v => v.done);
		}

		/// <summary>One step of a coroutine; false when it ended (an exception is logged, as Unity does).</summary>
		internal static bool Step(Routine r)
		{
			try
			{
				return r.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
		}

		// --- messages ---

		/// <summary>The method of that name, private ones and base classes' included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (_methods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (x.Name == name && x.GetParameters().Length <= 1)
					{
						m = x;
						break;
					}
				}
			}
			_methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls the message if the component has it; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static void Call(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}
	}
}
