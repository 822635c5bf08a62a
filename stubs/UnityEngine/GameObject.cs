// Stand-in for the Unity engine (UnityEngine): GameObject, with its components, activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _asset;
		internal bool _keep;
		Transform _transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			ReplaceTransform(new Transform());
			if (scene)
				UnityHost.Enter(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			if (value)
				UnityHost.WakeAll();
			else
				UnityHost.StopInactiveCoroutines();
		}

		// A RectTransform takes the place of the Transform, as in Unity.
		internal void ReplaceTransform(Transform t)
		{
			t._go = this;
			Transform old = _transform;
			_transform = t;
			if (old == null)
			{
				_components.Add(t);
				return;
			}
			t.CopyFrom(old);
			t._parent = old._parent;
			if (old._parent != null)
				old._parent._children[old._parent._children.IndexOf(old)] = t;
			t._children.AddRange(old._children);
			foreach (Transform child in t._children)
				child._parent = t;
			_components[0] = t;
			int i = UnityHost._components.IndexOf(old);
			if (i >= 0)
				UnityHost._components[i] = t;
			old._destroyed = true;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// Any Transform type, plain Transform included, makes the object carry a RectTransform
			// and returns it; Unity refuses a second plain Transform.
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!(_transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return _transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			if (!_asset)
			{
				UnityHost.Enter(c);
				UnityHost.WakeAll();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go._components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			foreach (Transform child in go._transform._children)
				Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour)
					UnityHost.Call(c, methodName, value);
		}

		/// <summary>The first active scene object of that name.</summary>
		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as a/b finds nothing here, where Unity's
			// Find walks that path through the hierarchy.
			foreach (GameObject go in UnityHost._objects)
			{
				if (!go._destroyed && go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}
}
