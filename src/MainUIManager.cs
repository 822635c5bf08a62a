/*
 * Runs the main menu UI: its buttons open the dialogs and the escape key opens the exit dialog.
 * Each frame it shows gold and jewelry counts and toggles the exclamation marks for unspent stat
 * points and available shop ads. It also polls the shop for ad readiness on a timer until an ad is
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIManager : EscapeKeyProcess {
	// singleton
	private static MainUIManager _instance = null;
	public static MainUIManager I {
		get {
			return GetInstance();
		}
	}

	private static MainUIManager GetInstance() {
		GameObject go = GameObject.Find ("MainUIManager");
		if (go != null) {
			_instance = go.GetComponent<MainUIManager>();
		} else {
			_instance = new GameObject ("MainUIManager").AddComponent<MainUIManager> ();
		}
		return _instance;
	}

	// field.
	public GameObject eventSystem;
	public GameObject waitMessage;

	public UITooltipWindow tooltipWindow;
	public UIMonsterList monsterList;
	public UIMessageBoxDlg messageBoxDlg;

	public UICharacterDlg characterDlg;
	public UIInventoryDlg inventoryDlg;
	public UIUpgradeDlg upgradeDlg;
	public UIShopDlg shopDlg;
	public UIOptionDlg optionDlg;
	public UIHelpDlg helpDlg;
	public UIBattleDlg battleDlg;
	public UIGooglePlayGamePopupDlg googlePlayGamePopupDlg;
	public UIGameExitDlg gameExitDlg;
	public UICommandDlg commandDlg;

	public Button googlePlayGameButton;
	public Image characterExclamationMark;
	public Image shopExclamationMark;
	public Text goldCountText;
	public Text jewelryCountText;

	private float _targetCheckTime = 1.0f;
	private float _checkAdTime = 0.0f;

	void Start()
	{
		// The Google Play button is shown only if the user was signed in when Start ran; the click
		// handler checks again.
		googlePlayGameButton.gameObject.SetActive( Social.localUser.authenticated );
	}

	protected override void Update()
	{
		base.Update();

		if( !this.shopDlg.isAdsReady )
		{
			this._checkAdTime += Time.deltaTime;
			// The first check runs after 1 second, and later checks run every 30 seconds while no
			// ad is ready; polling stops once isAdsReady is true.
			if( this._checkAdTime >= this._targetCheckTime )
			{
				shopDlg.CheckAdReady();

				this._checkAdTime = 0.0f;
				this._targetCheckTime = 30.0f;
			}
		}

		// The dictionary must contain an entry for the current playerId.
		UserInfo.PlayerData playerData = UserInfo.I.playerDataList.dic[Main.I.playerId];

		this.goldCountText.text = UserInfo.I.gold.value.ToString("#,##0");
		this.jewelryCountText.text = UserInfo.I.jewelry.value.ToString("#,##0");

		// The mark appears when at least one stat point is unspent.
		this.characterExclamationMark.enabled = ( playerData.statPoint.value > 0 ) ? true : false;
		this.shopExclamationMark.enabled = shopDlg.IsAdEnable() ? true : false;
	}

	protected override void OnEscapeClick()
	{
		gameExitDlg.Enable( true );
	}

	public void OnCharacterBtnClick()
	{
		this.characterDlg.Enable( true );
	}

	public void OnInventoryBtnClick()
	{
		this.inventoryDlg.Enable( true );
	}

	public void OnUpgradeBtnClick()
	{
		this.upgradeDlg.Enable( true );
	}

	public void OnShopBtnClick()
	{
		this.shopDlg.Enable( true );
	}

	public void OnOptionBtnClick()
	{
		this.optionDlg.Enable( true );
	}

	public void OnGooglePlayGameBtnClick()
	{
		if( Social.localUser.authenticated )
		{
			googlePlayGamePopupDlg.Enable( true );
		}
	}
}
