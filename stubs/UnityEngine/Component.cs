// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (Invoke, coroutines).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { _go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;

		/// <summary>Calls the method by name after `time` seconds.</summary>
		public void Invoke(string methodName, float time)
		{
			UnityHost._invokes.Add(new UnityHost.Invocation { owner = this, method = methodName, due = UnityHost._time + time });
		}

		/// <summary>Runs to the first yield now, then once a frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Nothing is returned here, where Unity gives back a Coroutine handle for
			// StopCoroutine or yield.
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			UnityHost.Routine r = new UnityHost.Routine { owner = this, routine = routine, frame = UnityHost._frame };
			if (UnityHost.Step(r))
				UnityHost._routines.Add(r);
		}

		public void StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = UnityHost.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
		}
	}
}
