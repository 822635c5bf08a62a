// Stand-in for the Unity engine (UnityEngine): Object, with Unity's destroyed-equals-null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return _id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		/// <summary>
		/// Equality here is by reference alone, so a destroyed object does not Equals null. Unity's
		/// Equals compares the way == does and would call them equal.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return _id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static Object Instantiate(Object original) { return Clone(original, null); }
		/// <summary>
		/// The rotation is ignored here, while Unity gives the clone that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }

		/// <summary>Removed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				UnityHost._pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go._keep = true;
		}

		// Instantiate: copy the hierarchy, then the serialized fields (references into it remapped),
		// then the clone enters the scene and wakes.
		static Object Clone(Object original, Vector3? position)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyObject(src, map);
			root.name = src.name + "(Clone)";
			root.transform._localPosition = position ?? src.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			UnityHost.Enter(root);
			UnityHost.WakeAll();
			return map[original];
		}

		static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go._activeSelf = src._activeSelf;
			map[src] = go;
			foreach (Component c in src._components)
			{
				Component copy;
				if (c is Transform)
				{
					if (c is RectTransform)
						go.ReplaceTransform(new RectTransform());
					copy = go.transform;
					go.transform.CopyFrom((Transform)c);
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy._go = go;
					go._components.Add(copy);
					if (c is Behaviour)
						((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				}
				map[c] = copy;
			}
			foreach (Transform child in src.transform._children)
			{
				GameObject copy = CopyObject(child.gameObject, map);
				copy.transform._parent = go.transform;
				go.transform._children.Add(copy.transform);
			}
			return go;
		}

		static bool IsOwnBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// Public and [SerializeField] fields; for engine classes also public read/write auto-properties
		// (their backing fields, so no setter runs).
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); !IsOwnBase(t) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A public field marked [NonSerialized] is still copied here. Unity does not
					// serialize such a field, so its clone would get the field's initial value
					// instead.
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)) || engine && IsPublicAutoProperty(t, f)))
						continue;
					object value;
					if (Convert(f.FieldType, f.GetValue(src), map, out value))
						f.SetValue(dst, value);
				}
			}
		}

		static bool IsPublicAutoProperty(Type t, FieldInfo f)
		{
			if (!f.Name.EndsWith(">k__BackingField"))
				return false;
			PropertyInfo p = t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			return p != null && p.GetSetMethod() != null;
		}

		// The copy of a serialized value; false when Unity would not serialize the type.
		static bool Convert(Type type, object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			// Any struct is copied here, while Unity serializes only its built-in value types and
			// structs marked [Serializable].
			if (type.IsValueType || type == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object mapped;
				if (value != null && map.TryGetValue((Object)value, out mapped))
					result = mapped;
				return true;
			}
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				object dummy;
				if (!Convert(element, null, map, out dummy))
					return false;
				// A null array or list, like a null [Serializable] class field further down, stays
				// null in the clone here. Unity's serializer fills such fields with an empty
				// collection or a new instance.
				if (value == null)
					return true;
				IList list = (IList)value;
				IList copy = type.IsArray ? Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < list.Count; i++)
				{
					object item;
					Convert(element, list[i], map, out item);
					if (type.IsArray)
						copy[i] = item;
					else
						copy.Add(item);
				}
				result = copy;
				return true;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace != null && type.Namespace.StartsWith("System"))
				return false;
			if (value == null)
				return true;
			result = Activator.CreateInstance(type, true);
			CopyFields(value, result, map);
			return true;
		}
	}
}
