/*
 * Sends each Escape press to one object's OnEscapeClick: the static slot keeps the last object
 * whose Update saw the key, and only that object reacts in LateUpdate.
 */
using UnityEngine;

public class EscapeKeyProcess : MonoBehaviour {

	void Start () 
	{
	
	}
	
	protected static GameObject _gameObject = null;

	protected virtual void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			_gameObject = this.gameObject;
		}
	}

	protected virtual void LateUpdate()
	{
		if(_gameObject == null)
		{
			return;
		}
		
		if(_gameObject == this.gameObject)
		{
			this.OnEscapeClick();
			_gameObject = null;
		}
	}

	protected virtual void OnEscapeClick()
	{
	}
}
