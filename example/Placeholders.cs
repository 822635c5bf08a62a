// The example host: fills what the Unity editor would have set on the game's components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Placeholders
{
	/// <summary>
	/// Every null serialized reference of the game's components under root (and of those it adds)
	/// gets a blank child named after its field (array slots: field name and index). Dialogs, the
	/// tooltip, signs, the wait message, the loading bar and the stamp effect start inactive.
	/// </summary>
	public static void Fill(GameObject root)
	{
		Queue<Component> queue = new Queue<Component>(root.GetComponentsInChildren<MonoBehaviour>(true));
		while(queue.Count > 0)
		{
			Component c = queue.Dequeue();
			if(c.GetType().Assembly != typeof(Main).Assembly)
				continue;
			for(Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(HideInInspector)))
						continue;
					if(f.FieldType.IsArray && f.GetValue(c) is Array array && IsReference(f.FieldType.GetElementType()))
					{
						for(int i = 0; i < array.Length; i++)
						{
							if(array.GetValue(i) == null)
								array.SetValue(Make(c, f.Name + i, f.FieldType.GetElementType(), queue), i);
						}
					}
					else if(IsReference(f.FieldType) && f.GetValue(c) == null)
					{
						f.SetValue(c, Make(c, f.Name, f.FieldType, queue));
					}
				}
			}
		}
	}

	static bool IsReference(Type type)
	{
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
	}

	static object Make(Component owner, string name, Type type, Queue<Component> queue)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(owner.transform);
		object value = go;
		if(type == typeof(Transform))
			value = go.transform;
		else if(type != typeof(GameObject))
			value = Add(go, type);
		foreach(Component c in go.GetComponents<MonoBehaviour>())
			queue.Enqueue(c);
		if(value is UIDialogBase || value is UITooltipWindow || value is UIGoSign || value is UIWarningSign || name == "waitMessage" || name == "LoadingBar" || name == "completeEffect")
			go.SetActive(false);
		return value;
	}

	/// <summary>
	/// AddComponent with the components its RequireComponent names.
	/// </summary>
	public static Component Add(GameObject go, Type type)
	{
		foreach(RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
		{
			if(go.GetComponent(r.m_Type0) == null)
				go.AddComponent(r.m_Type0);
		}
		return go.GetComponent(type) ?? go.AddComponent(type);
	}
}
