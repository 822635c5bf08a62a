/*
 * Drives the in-game HUD. Each frame it copies combo, stamina, score, stage, currency and potion
 * counts from GameManager, Main and UserInfo into UI elements, and it fades a black overlay out
 * after scene start. Start wires the joypad buttons to handlers that forward input to
 * GameManager.I.player. Every input handler returns early while enableUI is false, but the
 * per-frame HUD refresh does not. The pause dialog opens from the pause button, the escape key, or
 * the app losing focus or pausing, unless the game is already paused or the player is dead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : EscapeKeyProcess {
	// singleton
	private static GameUIManager _instance = null;
	public static GameUIManager I {
		get {
			return GetInstance();
		}
	}
	private static GameUIManager GetInstance() {
		GameObject go = GameObject.Find ("GameUIManager");
		if (go != null) {
			_instance = go.GetComponent<GameUIManager>();
		} else {
			_instance = new GameObject ("GameUIManager").AddComponent<GameUIManager> ();
		}
		return _instance;
	}
	
	// field.
	public GameObject uiParent;
	public GameObject waitMessage;

	public UITooltipWindow tooltipWindow;
	public UIMessageBoxDlg messageBoxDlg;

	public UICharacterDlg characterDlg;
	public UIOptionDlg optionDlg;
	public UIHelpDlg helpDlg;
	public UIGameOverDlg gameOverDlg;
	public UIGamePauseDlg gamePauseDlg;
	public UIGainArtifactDlg gainArtifactDlg;
	public UIPlayerInfoWindow playerInfoWindow;
	public UICommandDlg commandDlg;

	public GameObject gainGoldPoint;
	public GameObject gainJewelryPoint;
	public GameObject gainHpPotionPoint;
	public GameObject gainMpPotionPoint;

	public UIComboCount comboCount;
	public UIJoypadButton[] joypadButton = new UIJoypadButton[5];

	public UIGoSign goSign;
	public UIWarningSign warningSign;

	public Image playerStamina;

	public Image fadeRect;

	public Text scoreText;
	public Text stageText;
	public Text goldText;
	public Text jewelryText;
	public Text hpPotionText;
	public Text mpPotionText;

	public bool enableUI = true;
	
	void Awake()
	{
		// Awake runs before the first Update, so the overlay starts fully opaque and the fade in
		// Update always begins from alpha 1.
		this.fadeRect.color = Color.black;
		this.fadeRect.gameObject.SetActive(true);
	}
	
	void Start()
	{
		// Buttons 0 and 1 fill the first two action slots with a move handler and OnMoveStop;
		// buttons 2 to 4 set only the third slot.
		joypadButton[0].SetAction( OnMoveLeft, OnMoveStop, null, null );
		joypadButton[1].SetAction( OnMoveRight, OnMoveStop, null, null );
		joypadButton[2].SetAction( null, null, OnSkillClick, null );
		joypadButton[3].SetAction( null, null, OnJumpClick, null );
		joypadButton[4].SetAction( null, null, OnAttackClick, null );
	}

	void OnApplicationPause( bool pause )
	{
		// Opens the dialog only when the game is not already paused and the player is alive, so a
		// death or game-over screen is not covered.
		if( pause && ( !GameManager.I.isPause ) && ( !GameManager.I.player.isDeath ) )
		{
			this.gamePauseDlg.Enable( true );
		}
	}
	
	void OnApplicationFocus( bool focus )
	{
		if( !focus && ( !GameManager.I.isPause ) && ( !GameManager.I.player.isDeath ) )
		{
			this.gamePauseDlg.Enable( true );
		}
	}

	protected override void Update()
	{
		// Escape-key handling in the base class runs only while UI input is enabled; everything
		// below still refreshes the HUD.
		if( this.enableUI )
			base.Update();

		// SetComboCount is called only when the value changes, not every frame.
		if( comboCount.combo != GameManager.I.combo )
		{
			comboCount.SetComboCount( GameManager.I.combo );
		}

		UserInfo.PlayerData playerData = GameManager.I.player.userPlayerData;
 
		// Stage ids are offset by 90000 and the sub-stage index is zero-based; for example, id
		// 90007 with index 0 shows "STAGE 7-1".
		int stage_level = Main.I.playStageId - 90000;
		int stage_sub = Main.I.playSubStageIndex + 1;

		// The fill is the ratio of current to maximum stamina; for example, 30 of 120 gives 0.25.
		playerStamina.fillAmount = GameManager.I.player.sp.value / playerData.maxSp.value;

		this.scoreText.text = "SCORE : " + UserInfo.I.score.value.ToString("#,##0");
		this.stageText.text = "STAGE " + stage_level.ToString("#,##0") + "-" + stage_sub.ToString();

		this.goldText.text = UserInfo.I.gold.value.ToString("#,##0");
		this.jewelryText.text = UserInfo.I.jewelry.value.ToString("#,##0");
		this.hpPotionText.text = playerData.hpPotion.value.ToString("#,##0");
		this.mpPotionText.text = playerData.mpPotion.value.ToString("#,##0");

		// Alpha drops by 3 per second, so a fade from 1 takes about a third of a second. When
		// alpha goes below zero it is clamped, the overlay is deactivated, and the check above
		// stops further work.
		if( this.fadeRect.color.a > 0.0f )
		{
			Color color = this.fadeRect.color;
			color.a -= ( Time.deltaTime * 3.0f );

			if( color.a < 0.0f ){ 
				color.a = 0.0f;
				this.fadeRect.gameObject.SetActive(false); 
			}

			this.fadeRect.color = color;
		}
	}


	public void OnMoveLeft()
	{
		if( !this.enableUI )
			return;
		GameManager.I.player.Move( -1.0f );
	}

	public void OnMoveRight()
	{
		if( !this.enableUI )
			return;
		GameManager.I.player.Move( 1.0f );
	}

	public void OnMoveStop()
	{
		if( !this.enableUI )
			return;
		GameManager.I.player.Move( 0.0f );
	}

	public void OnAttackClick()
	{
		if( !this.enableUI )
			return;
		GameManager.I.player.Attack();
	}

	public void OnJumpClick()
	{
		if( !this.enableUI )
			return;
		GameManager.I.player.Jump();
	}

	public void OnSkillClick()
	{
		if( !this.enableUI )
			return;
		// Both calls are made on every skill press; the player object decides which one has an
		// effect.
		GameManager.I.player.Skill();
		GameManager.I.player.JumpSkill();
	}

	public void OnHpPotionClick()
	{
		if( !this.enableUI )
			return;
		// The guards stop a potion from being spent when the player is dead, has none left, or is
		// already at full HP.
		if( GameManager.I.player.isDeath )
			return;

		UserInfo.PlayerData playerData = GameManager.I.player.userPlayerData;
		if( playerData.hpPotion.value <= 0 )
			return;
		if( GameManager.I.player.hp.value >= playerData.maxHp.value )
			return;

		// artifact check
		float artifact_value = GameManager.I.player.userPlayerData.GetArtifactValue( ArtifactType.HP_POSION_DOUBLE_P );
		// The base heal is 500, or 500 times the artifact value when that value is positive; for
		// example, an artifact value of 2 heals 1000.
		float hp = ( artifact_value > 0.0f ? 500.0f * artifact_value : 500.0f );
		
		// The heal is capped at maxHp, but the potion is still used up even when only part of the
		// amount fits.
		GameManager.I.player.hp.value = Mathf.Min( GameManager.I.player.hp.value + hp, playerData.maxHp.value );
		playerData.hpPotion.value--;

		GameObject obj = EffectManager.I.CreateParticle( "Particle-Heal" );
		obj.transform.parent = GameManager.I.player.character.transform;
		// The particle is parented to the character so it follows the player.
		obj.transform.localPosition = Vector3.one;
		
		GraphicNumberText gnt = EffectManager.I.CreateGraphicNumberText( "IncreaseHP_Player" );
		gnt.transform.parent = GameManager.I.player.transform.parent;
		// The number pops out at half the collider height above the player's position and is
		// pushed upward by the force below.
		gnt.transform.position = GameManager.I.player.transform.position +
			new Vector3( 0.0f, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f );
		gnt.SetNumber( (int)hp );
		
		gnt.GetComponent<PhysicsObject>().AddForce( new Vector3(0.0f, 3.0f) );
		
		SoundManager.I.PlaySound( "FX_Recovery-Hp" );
	}

	public void OnMpPotionClick()
	{
		if( !this.enableUI )
			return;
		if( GameManager.I.player.isDeath )
			return;
		
		UserInfo.PlayerData playerData = GameManager.I.player.userPlayerData;
		if( playerData.mpPotion.value <= 0 )
			return;
		if( GameManager.I.player.mp.value >= playerData.maxMp.value )
			return;
		
		// artifact check
		float artifact_value = GameManager.I.player.userPlayerData.GetArtifactValue( ArtifactType.MP_POSION_DOUBLE_P );
		// The base restore is 50, or 50 times the artifact value when that value is positive.
		float mp = ( artifact_value > 0.0f ? 50.0f * artifact_value : 50.0f );
		
		GameObject obj = EffectManager.I.CreateParticle( "Particle-Heal_Mp" );
		obj.transform.parent = GameManager.I.player.character.transform;
		obj.transform.localPosition = Vector3.one;
		
		GraphicNumberText gnt = EffectManager.I.CreateGraphicNumberText( "IncreaseMP_Player" );
		gnt.transform.parent = GameManager.I.player.transform.parent;
		gnt.transform.position = GameManager.I.player.transform.position +
			new Vector3( 0.0f, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f );
		gnt.SetNumber( (int)mp );
		
		gnt.GetComponent<PhysicsObject>().AddForce( new Vector3(0.0f, 3.0f) );
		
		// The restore is capped at maxMp, and the potion count drops by one.
		GameManager.I.player.mp.value = Mathf.Min( GameManager.I.player.mp.value + mp, playerData.maxMp.value );
		playerData.mpPotion.value--;
		
		SoundManager.I.PlaySound( "FX_Recovery-Mp" );
	}

	public void OnPauseBtnClick()
	{
		if( !this.enableUI )
			return;
		this.gamePauseDlg.Enable( true );
	}

	public void OnOptionBtnClick()
	{
		if( !this.enableUI )
			return;
		this.optionDlg.Enable( true );
	}

	protected override void OnEscapeClick()
	{
		if( !this.enableUI )
			return;
		// The escape key goes through the same path as the pause button.
		this.OnPauseBtnClick();
	}
}
