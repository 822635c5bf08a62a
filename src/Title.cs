/*
 * Drives the title screen: Awake sets a localized title line, and Start signs in to Play Games and
 * loads a banner ad. Update pulses the tap prompt and plays random eye animations. StartGame hides
 * the prompt, disables input and loads the Main scene asynchronously behind a loading gauge, and
 * Escape exits the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Title : EscapeKeyProcess
{
	public GameObject eventSystem;	// 이벤트 시스템
	public GameObject waitMessage;	// 대기 메시지
    public GameObject LoadingBar;
    public Image touchTheScreen;    // 아무 곳이나 터치하세요
    public Image loadingGauge;      // 게이지
	public Button googleLoginButton;
    public Text titleText;          // 언어에 따른 타이틀명

	private float _eyeTargetTime = 0.0f;
	private float _eyeCurrentTime = 0.0f;

	public Animator animator { get; protected set; }

	void Awake()
	{
		animator = GetComponent<Animator>();

        // Korean and Japanese systems get their own title text; every other language gets an empty
        // title.
        if(UnityEngine.Application.systemLanguage == SystemLanguage.Korean)
        {
            titleText.text = "강해져서 돌아와라!!!";
        }
        else if(UnityEngine.Application.systemLanguage == SystemLanguage.Japanese)
        {
            titleText.text = "強くなって戻って来い!!!";
        }
        else
        {
            titleText.text = string.Empty;
        }
    }

	// Use this for initialization
	void Start ()
	{
		_eyeTargetTime = 5.0f;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();

		// The login button is shown only when this sign-in attempt fails; OnGoogleLoginBtnClick
		// retries through Social.localUser and updates the button the same way.
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			googleLoginButton.gameObject.SetActive(!success);
		}, true);

		GoogleMobileAdsManager.I.LoadBanner();
	}

	protected override void Update()
	{
		base.Update();

		// Alpha works out to 1 - |cos t|, so the prompt fades in and out every pi seconds and is
		// fully transparent at whole multiples of pi.
		float time = Mathf.Abs(Mathf.Cos(Time.time));

		touchTheScreen.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), time);

		_eyeCurrentTime += Time.deltaTime;
		// Every 5 to 10 seconds a random eye animation index is set, and EyeAnimationEnd sets it
		// back to 0; subtracting the target keeps leftover time.
		if(_eyeCurrentTime >= _eyeTargetTime)
		{
			animator.SetInteger("Index", Util.RandomMinMax(1, 3));

			_eyeCurrentTime -= _eyeTargetTime;
			_eyeTargetTime = Util.RandomMinMax(5, 10);
		}
	}

	void EyeAnimationEnd()
	{
		animator.SetInteger("Index", 0);
	}

	// 게임 시작
	public void StartGame()
	{
		eventSystem.SetActive(false);
		waitMessage.SetActive(true);

        touchTheScreen.gameObject.SetActive(false);

        LoadLevel("Main");
	}
	
	public void OnGoogleLoginBtnClick()
	{
		Social.localUser.Authenticate((bool success) =>
		{
			googleLoginButton.gameObject.SetActive(!success);
		});
	}

	protected override void OnEscapeClick()
	{
		Main.I.GameExit();
	}

    public void LoadLevel(string level_name)
    {
        // An active loading bar marks a load in progress, so repeated taps are ignored.
        if(LoadingBar.activeSelf == true)
        {
            return;
        }

        LoadingBar.SetActive(true);

        loadingGauge.fillAmount = 0;

        StartCoroutine("LoadLevelCoroutine", level_name);
    }

    IEnumerator LoadLevelCoroutine(string level_name)
    {
        AsyncOperation async = Application.LoadLevelAsync(level_name);

        // The gauge follows the load's progress each frame until it finishes, then is filled
        // completely.
        while(async.isDone == false)
        {
            loadingGauge.fillAmount = async.progress;

            yield return true;
        }

        loadingGauge.fillAmount = 1;
        yield return async;
    }
}
