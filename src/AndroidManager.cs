/*
 * Gives one AndroidManager on a GameObject named "AndroidManager" that survives scene loads, and
 * forwards method calls with their arguments to the current Unity Android activity.
 */
using UnityEngine;

/// <summary>
/// Calls methods of the game's Android activity (UnityPlayer.currentActivity).
/// </summary>
public class AndroidManager : MonoBehaviour
{
	// singleton
	private static AndroidManager _instance = null;

	public static AndroidManager I {
		get {
			return GetInstance();
		}
	}

	private static AndroidManager GetInstance() {
		GameObject go = GameObject.Find ("AndroidManager");
		if (go != null) {
			_instance = go.GetComponent<AndroidManager> ();
		} else {
			_instance = new GameObject ("AndroidManager").AddComponent<AndroidManager> ();
		}
		return _instance;
	}

	private AndroidJavaObject _activity = null;

	void Awake()
	{
		DontDestroyOnLoad( gameObject );

		_activity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ).GetStatic<AndroidJavaObject>( "currentActivity" );
	}

	public T Call<T>( string method_, params object[] args_ )
	{
		return _activity.Call<T>( method_, args_ );
	}

	public void Call( string method_, params object[] args_ )
	{
		_activity.Call( method_, args_ );
	}
}
