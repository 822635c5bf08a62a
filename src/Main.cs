/*
 * Acts as the persistent root of the app. It holds every data table, the sound option flags, an
 * achievement list and several running timers. Awake initializes the tables, loads options, takes
 * the first player id from the player table, and then initializes and loads UserInfo. Update sends
 * any pending hackingLog message once and advances the timers. GameExit saves user data before
 * quitting, and GetVersion and Log both go through AndroidManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Main : MonoBehaviour {
	// inner class.
	public class OptionData {
		/// <summary>
		/// The flags are stored as ints, with 1 meaning on.
		/// </summary>
		public int bgmOn = 1;
		public int fxSoundOn = 1;

		public void SaveData()
		{
			PlayerPrefs.SetInt( "main.odt.bgm", bgmOn );
			PlayerPrefs.SetInt( "main.odt.fxsnd", fxSoundOn );
		}

		public void LoadData()
		{
			// When a key is missing, the current field value is used as the default, so the
			// initial 1s apply on a first run.
			bgmOn = PlayerPrefs.GetInt( "main.odt.bgm", bgmOn );
			fxSoundOn = PlayerPrefs.GetInt( "main.odt.fxsnd", fxSoundOn );
		}
	};

	// singleton
	private static Main _instance = null;

	public static Main I {
		get {
			return GetInstance();
		}
	}

	private static Main GetInstance() {
		GameObject go = GameObject.Find ("Main");
		if (go != null) {
			_instance = go.GetComponent<Main> ();
		} else {
			_instance = new GameObject ("Main").AddComponent<Main> ();
		}
		return _instance;
	}

	// field.
	public int playSubStageIndex = 0;

	public SettingTable settingTable = new SettingTable();
	public TextTable textTable = new TextTable();
	public LevelTable levelTable = new LevelTable();
	public StageTable stageTable = new StageTable();
	public ArtifactTable artifactTable = new ArtifactTable();
	public EquipTable equipTable = new EquipTable();
	public MonsterTable monsterTable = new MonsterTable();
	public PlayerTable playerTable = new PlayerTable();

	public int playerId = 10001;
	/// <summary>
	/// GameUIManager subtracts 90000 from this id to show the stage number.
	/// </summary>
	public int playStageId = 90007; // stage_table id

	public OptionData optionData = new OptionData();

	public ListEx<string, IAchievement> achievementList = new ListEx<string, IAchievement>();
	
	[HideInInspector]
	public float googleAdsTime = 0.0f;
	[HideInInspector]
	public float shopAdsTime = 0.0f;
	[HideInInspector]
	public float playTime = 0.0f;
	[HideInInspector]
	public string hackingLog = string.Empty;
	[HideInInspector]
	public bool aliveAdsFlag = true;

	void Awake()
	{
		// The tables and timers survive scene changes because this object is kept alive.
		DontDestroyOnLoad( this.gameObject );

		this.Init();
		UserInfo.I.Init();
		UserInfo.I.LoadData();
	}

	void Start()
	{
	}

	void Update()
	{
		if( this.hackingLog.Length > 0 )
		{
			// Clearing the message after sending it means each message is logged only once.
			Log( this.hackingLog );
			this.hackingLog = string.Empty;
		}
		
		// Nothing in this class resets these timers; they only grow by the frame time.
		this.playTime += Time.deltaTime;
		this.googleAdsTime += Time.deltaTime;
		this.shopAdsTime += Time.deltaTime;
	}

	public void Init()
	{
		this.settingTable.Init();
		this.textTable.Init();
		this.levelTable.Init();
		this.stageTable.Init();
		this.artifactTable.Init();
		this.equipTable.Init();
		this.monsterTable.Init();
		this.playerTable.Init();

		this.optionData.LoadData();
		// This replaces the default playerId, so 10001 only matters before Init runs. Init
		// requires the player table to have at least one entry.
		this.playerId = playerTable.list.list[0].id;
	}

	public void GameExit()
	{
		UserInfo.I.SaveData();
		Application.Quit();
	}

	public string GetVersion()
	{
		string version = "1.00.00";
		
		version = AndroidManager.I.Call<string>( "GetBundleVersion" );
		
		return version;
	}

	public void Log( object log_ )
	{
		AndroidManager.I.Call( "Log", "ZentaTec", log_.ToString() );
	}
}
