/*
 * Keeps a dictionary and a list in step. Add ignores existing keys and appends new values, and
 * Remove deletes from both, so the list holds values in insertion order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListEx <TKey, TValue> 
{
	public Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
	public List<TValue> list = new List<TValue>();

	public void Add(TKey key_, TValue value_)
	{
		if (dic.ContainsKey(key_))
			return;

		dic.Add(key_, value_);
		list.Add(dic[key_]);
	}

	public void Remove(TKey key_)
	{
		if (!dic.ContainsKey(key_))
			return;
		
		list.Remove(dic[key_]);
		dic.Remove(key_);
	}

	public void Clear()
	{
		dic.Clear();
		list.Clear();
	}
}
