/*
 * Handles scene changes from the main menu and shows the banner ad on Start. LoadLevel hides the
 * banner and uses the wait message's active state as a guard, so a second call during loading
 * returns. It then runs an async load that yields every frame until the load is done.
 */
using UnityEngine;
using System.Collections;

public class MainManager : MonoBehaviour
{
	// singleton
	private static MainManager _instance = null;
	public static MainManager I {
		get {
			return GetInstance();
		}
	}

	private static MainManager GetInstance() {
		GameObject go = GameObject.Find ("MainManager");
		if (go != null) {
			_instance = go.GetComponent<MainManager> ();
		} else {
			_instance = new GameObject ("MainManager").AddComponent<MainManager> ();
		}
		return _instance;
	}

	void Start()
	{
		GoogleMobileAdsManager.I.ShowBanner();
	}

	void Update()
	{
	}

	public void LoadLevel( string level_name )
	{
		// The banner is hidden even when the guard below returns early.
		GoogleMobileAdsManager.I.HideBanner();

		if( MainUIManager.I.waitMessage.activeSelf )
			return;
		MainUIManager.I.waitMessage.SetActive( true );

		StartCoroutine( "LoadLevelCoroutine", level_name );
	}

	IEnumerator LoadLevelCoroutine( string level_name )
	{		
		AsyncOperation async = Application.LoadLevelAsync( level_name );
		while (!async.isDone)
		{
			yield return true;
		}

		yield return async;
	}
}
