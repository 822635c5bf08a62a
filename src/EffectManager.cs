using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour 
{	
	public GameObject[] graphicNumberTextPrefabArray;
	public GameObject[] graphicTextPrefabArray;
	public GameObject[] effectPrefabArray;
	public GameObject[] particlePrefabArray;

	static EffectManager _instance;
	public Dictionary<string, GameObject> graphicNumberTextPrefabList = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> graphicTextPrefabList = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> effectPrefabList = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> particlePrefabList = new Dictionary<string, GameObject>();

	public static EffectManager I
	{
		get { return GetInstance(); }
	}
	
	/// <summary>
	/// Calls GameObject.Find on every access and overwrites _instance. If no object is found, a new
	/// EffectManager object gets this component.
	/// </summary>
	static EffectManager GetInstance()
	{
		GameObject obj = GameObject.Find("EffectManager");
		if(obj != null)
			_instance = obj.GetComponent< EffectManager >();
		else
			_instance = new GameObject("EffectManager").AddComponent<EffectManager>();
		
		return _instance;
	}

	/// <summary>
	/// The dictionaries fill only here, so any Create call made before Start has run returns null.
	/// </summary>
	void Start()
	{
		for(int i = 0; i < graphicNumberTextPrefabArray.Length; ++i)
		{
			GameObject go = graphicNumberTextPrefabArray[i];
			// Dictionary.Add throws on a duplicate key, so names must be unique within each array;
			// the same name may appear in different arrays.
			graphicNumberTextPrefabList.Add(go.name, go);
		}

		for(int i = 0; i < graphicTextPrefabArray.Length; ++i)
		{
			GameObject go = graphicTextPrefabArray[i];
			graphicTextPrefabList.Add(go.name, go);
		}

		for(int i = 0; i < effectPrefabArray.Length; ++i)
		{
			GameObject go = effectPrefabArray[i];
			effectPrefabList.Add(go.name, go);
		}

		for(int i = 0; i < particlePrefabArray.Length; ++i)
		{
			GameObject go = particlePrefabArray[i];
			particlePrefabList.Add(go.name, go);
		}
	}

	void Update () 
	{
	
	}

	public GraphicNumberText CreateGraphicNumberText(string name_)
	{
		if(graphicNumberTextPrefabList.ContainsKey(name_) == false)
			return null;

		// Instantiate gives the copy no parent and the prefab's own position, so callers must
		// place it.
		GameObject go = Instantiate(graphicNumberTextPrefabList[name_]) as GameObject;
		// Null if the prefab has no GraphicNumberText, though the copy is still created.
		GraphicNumberText temp = go.GetComponent< GraphicNumberText >();
				
		return temp;
	}

	public GraphicText CreateGraphicText(string name_)
	{
		if(graphicTextPrefabList.ContainsKey(name_) == false)
			return null;
		
		GameObject go = Instantiate(graphicTextPrefabList[name_]) as GameObject;
		GraphicText temp = go.GetComponent< GraphicText >();
		
		return temp;
	}

	public GameObject CreateEffect(string name_)
	{
		if(effectPrefabList.ContainsKey(name_) == false)
			return null;
		
		GameObject go = Instantiate(effectPrefabList[name_]) as GameObject;

		return go;
	}

	public GameObject CreateParticle(string name_)
	{
		if(particlePrefabList.ContainsKey(name_) == false)
			return null;
		
		GameObject go = Instantiate(particlePrefabList[name_]) as GameObject;
		
		return go;
	}
}
