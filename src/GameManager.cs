/*
 * Per-scene game controller reached through I, which finds or creates the object named GameManager
 * on each access. Awake spawns the player prefab for Main.I.playerId under objectParent. Update is
 * skipped while paused; it counts down to the game-over dialog after death, clears the combo after
 * 2 s without a hit, and shows the go sign after 30 s without the camera advancing. LoadLevel
 * reports the score, shows a held interstitial ad and loads a scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public ShakeObject      gameShake;
	public GameObject       objectParent;

    private float           _comboTime = 0.0f;
    private float           _goSignTime = 0.0f;
    private float           _gameOverTime = 0.0f;
    public bool             isPause = false;
    public bool             isGameOver = false;

    public ArrayList pauseObjectList = new ArrayList();

    private static GameManager _instance = null;
    private Vector3 _oldCameraPos = Vector3.zero;
    public static GameManager I { get { return GetInstance(); } }

    private static GameManager GetInstance()
    {
        GameObject _object = GameObject.Find("GameManager");
        if (_object != null)
        {
            _instance = _object.GetComponent<GameManager>();
        }
        else
        {
            _instance = new GameObject("GameManager").AddComponent<GameManager>();
        }
        return _instance;
    }

    public GamePlayer player    { get; private set; }
    public int        combo { get; private set; }

    void Awake()
    {
		// Done in Awake so that player is set before other scene objects' Start and Update read
		// it.
		GameObject player = (GameObject)Resources.Load("Prefabs/Player/Player_"+Main.I.playerId.ToString());
		GameObject obj_ = (GameObject)GameObject.Instantiate(player, new Vector3(Util.SCREEN_WIDTH / 2.0f, 360, 0), Quaternion.identity);
		obj_.transform.parent = objectParent.transform;
        this.player = obj_.GetComponent<GamePlayer>();
    }
    
    void Start()
    {
        combo = 0;

        _oldCameraPos = Camera.main.transform.position;

        // An interstitial is requested only after 5 minutes of accumulated googleAdsTime, and only
        // if none is held.
        if (Main.I.googleAdsTime >= 5.0f * 60.0f)
        {
            if (GoogleMobileAdsManager.I.interstitialAd == null)
            {
                GoogleMobileAdsManager.I.LoadInterstitialAd();
            }
        }
    }

    void Update()
    {
        if (isPause == true) return;
        
        if (player.isDeath == true)
        {
            if (isGameOver == false)
            {
                // 2 s pass after death before the dialog; isGameOver makes it fire once until
                // PlayerAlive clears it.
                _gameOverTime += Time.deltaTime;
                if (_gameOverTime >= 2.0f)
                {
                    isGameOver = true;
                    GameUIManager.I.gameOverDlg.Enable(true);
                    SoundManager.I.StopBgm();
                    SoundManager.I.PlaySound("FX_GameOver");
                }
            }
        }
        else
        {
            if (combo > 0)
            {
                _comboTime += Time.deltaTime;
                if (_comboTime >= 2.0f)
                {
                    combo = 0;
                    _comboTime = 0.0f;
                }
            }

            // The go-sign timer runs while the camera has not passed its furthest recorded x; any
            // advance records the new x and restarts the timer.
            if (_oldCameraPos.x >= Camera.main.transform.position.x)
            {
                _goSignTime += Time.deltaTime;
                if (_goSignTime >= 30.0f)
                {
                    // If the stage is move-locked at 30 s, the timer keeps running and the sign
                    // shows on the first unlocked frame.
                    if (StageManager.I.IsMoveLock() == false)
                    {
                        GameUIManager.I.goSign.SetActive(true);
                        _goSignTime = 0.0f;
                    }
                }
            }
            else
            {
                _oldCameraPos = Camera.main.transform.position;
                _goSignTime = 0.0f;
            }
        }
    }

    public void PlayerAlive()
    {
        isGameOver = false;
        _gameOverTime = 0.0f;

        player.Alive();

        SoundManager.I.PlayBgm();
    }

    public void Pause(bool pause_)
    {
        isPause = pause_;
        // Pausing disables every Animator under objectParent; scripts such as Update here check
        // isPause themselves.
        Animator[] array = objectParent.GetComponentsInChildren<Animator>();
        for (int i = 0; i < array.Length; ++i)
        {
            array[i].enabled = !isPause;
        }
    }

	public void Restart() 
	{
		LoadLevel("Game");
	} 

	public void Exit() 
	{
		LoadLevel("Main");
	}

	public void LoadLevel (string level_name)
	{
        if (GoogleMobileAdsManager.I.interstitialAd != null)
        {
            GoogleMobileAdsManager.I.ShowInterstitialAd();
            Main.I.googleAdsTime = 0.0f;
        }

        // An active waitMessage marks a load already in progress, so repeated calls start only one
        // coroutine.
        if (GameUIManager.I.waitMessage.activeSelf == true) 
		{
			return;
		}

		GameUIManager.I.waitMessage.SetActive (true);

        if (Social.localUser.authenticated == true)
        {
            // The score is reported only when signed in, with no callback.
            Social.ReportScore((long)UserInfo.I.score.value, "LEADERBOARD_ID_PLACEHOLDER", null);
        }

        StartCoroutine("LoadLevelCoroutine", level_name);
    }

	private IEnumerator LoadLevelCoroutine(string level_name)
	{
		AsyncOperation async = Application.LoadLevelAsync(level_name);

		// Yields once per frame until the scene load finishes.
		while (!async.isDone) 
		{
			yield return true;
		}

		yield return async;
	}
    
    public void AddComboCount()
    {
        combo += 1;
        // Restarts the 2 s combo window that Update checks.
        _comboTime = 0.0f;

        if (Social.localUser.authenticated == true)
        {
            // Only the highest milestone reached is reported on each hit, at full progress: 100 or
            // more reports the 100 achievement, and 50 to 99 reports the 50 one.
            if (combo >=100)
            {
            	Social.ReportProgress("ACHIEVEMENT_COMBO_100_ID_PLACEHOLDER", 100.0, null);
            }
            else if (combo >=50)
            {
            	Social.ReportProgress("ACHIEVEMENT_COMBO_50_ID_PLACEHOLDER", 100.0, null);
            }
        }
    }
}
