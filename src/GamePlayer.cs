/*
 * Runs one player character. Update drives timed states for resource regeneration, queued attack
 * combos, skills, jumps, hit recovery, level-ups, invincibility and portal travel, and FixedUpdate
 * moves the body sideways. The public input methods (Move, Attack, Jump, Skill, JumpSkill) check
 * guard flags and set state. The Update_ methods later clear that state using timers and, mostly,
 * the Animator's current state tag, name or normalizedTime. OnTriggerEnter2D applies enemy hits
 * through Damage, collects drop items and starts portal travel. Update, FixedUpdate and the input
 * methods return early while GameManager.I.isPause is true.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class GamePlayer : MonoBehaviour {
	//プレイヤーID
	public int playerId = 10001;
	//プレイヤーデータ
	public UserInfo.PlayerData userPlayerData { get; protected set; }

	/// <summary>
	/// Parent of the heal particle and the position source for the jump-skill landing effects.
	/// </summary>
	public GameObject character;
	/// <summary>
	/// Shown exactly while isInvincibile is true; both are switched together in OnTriggerEnter2D,
	/// Update_Invincibile and Alive.
	/// </summary>
	public GameObject shieldEffect;
	/// <summary>
	/// The AttackInfo on this object is rewritten before every normal attack and ground skill, so
	/// it always describes the latest swing.
	/// </summary>
	public GameObject attackPoint;
	public GameObject shockwavePrefab;
	/// <summary>
	/// Seconds spent standing still; SP regeneration in Update_Value starts only once this reaches
	/// 0.5, and any movement resets it to 0.
	/// </summary>
	protected float _incSpTime = 0f;
	/// <summary>
	/// One prefab is picked at random for each debris stone in JumpSkillIn, so the array must not
	/// be empty by then.
	/// </summary>
	public GameObject[] stoneObjectPrefab;

	//攻撃次段のインデックス
	private int _attackCombo = 0;
	//攻撃の次段コンボ中ヒットしたかのフラグ
	[HideInInspector]
	public bool attackHitFlag;
	//スキルのインデックス
	private int _skillIndex = 0;
	//攻撃の経過時間
	private float _attackElapsedTime = 0f;

	//攻撃の時間
	protected float _attackTime = 0f;
	//移動の時間
	protected float _moveTime = 0f;
	//ジャンプの時間
	protected float _JumpTime = 0f;
	/// <summary>
	/// 0 on the ground, 1 or 2 while airborne; Jump refuses a third jump and Update_Jump resets it
	/// on landing.
	/// </summary>
	protected int _jumpCount = 0;
	//スキルの時間
	protected float _skillTime = 0f;
	//ダメージの時間
	protected float _damageTime = 0f;
	//死亡の時間
	protected float _deathTime = 0f;
	//レベルアップの時間
	protected float _levelUpTime = 0f;
	//無敵の時間
	protected float _invincibileTime = 0f;
	//ポータルの時間
	protected float _portalTime = 0f;

	//アニメーターコンポーネント
	public Animator animator { get; protected set; }
	//物理オブジェクトコンポーネント
	public PhysicsObject physicsObject { get; protected set; }
	//方向
	public Vector3 direction { get; protected set; }
	//攻撃フラグ
	public bool isAttack { get; protected set; }
	//移動フラグ
	public bool isMove { get; protected set; }
	//ジャンプフラグ
	public bool isJump { get; protected set; }
	//スキルフラグ
	public bool isSkill { get; protected set; }
	//ダメージフラグ
	public bool isDamage { get; protected set; }
	//死亡フラグ
	public bool isDeath { get; protected set; }
	//レベルアップフラグ
	public bool isLevelUp { get; protected set; }
	//無敵フラグ
	public bool isInvincibile { get; protected set; }
	//ポータルフラグ
	public bool isPortal { get; protected set; }
	/// <summary>
	/// Current values; Start fills them from the player data maxima, and hits, skills, pickups and
	/// revival change them.
	/// </summary>
	public ProtectFloat hp = new ProtectFloat();
	public ProtectFloat mp = new ProtectFloat();
	public ProtectFloat sp = new ProtectFloat();

	/// <summary>
	/// Where portal travel began; Update_Portal interpolates from here toward the portal.
	/// </summary>
	protected Vector3 _portalStartPos = Vector3.zero;

	/// <summary>
	/// Queue of boxed floats, each the seconds between an attack press and the press before it; at
	/// most two wait at once.
	/// </summary>
	private ArrayList _attackList = new ArrayList();

	/// <summary>
	/// Runs before Start, so userPlayerData is already set when Start copies its maxima into hp, mp
	/// and sp.
	/// </summary>
	void Awake () {
		animator = this.GetComponent<Animator>();
		physicsObject = this.GetComponent<PhysicsObject>();
		userPlayerData = UserInfo.I.playerDataList.dic[playerId];
	}

	protected virtual void Start () {
		this.direction = Vector3.zero;
		this.hp.value = userPlayerData.maxHp.value;
		this.mp.value = userPlayerData.maxMp.value;
		this.sp.value = userPlayerData.maxSp.value;
		this.isAttack = false;
		this.isMove = false;
		this.isJump = false;
		this.isSkill = false;
		this.isDamage = false;
		this.isDeath = false;
		this.isLevelUp = false;
		this.isInvincibile = false;
		this.isPortal = false;
	}

	/// <summary>
	/// Update_Attack runs before Update_Jump, so a landing that ends an attack takes effect after
	/// any queued swing for this frame has started.
	/// </summary>
	void Update () {
		if(GameManager.I.isPause == true){
			return;
		}
		Update_Value();
		Update_Attack();
		Update_Skill();
		Update_Jump();
		Update_Damage();
		Update_LevelUp();
		Update_Invincibile();
		Update_Portal();
	}

	/// <summary>
	/// MP grows by incMp per second up to maxMp. SP grows by incSp per second while idle for at
	/// least 0.5 s, capped at maxSp, and drains by decSp per second while moving, floored at 0.
	/// Example: incSp 10 gives +10 SP per idle second after the first half second.
	/// </summary>
	private void Update_Value () {
		if(isDeath == true){
			return;
		}
		if(GameManager.I.player.mp.value < userPlayerData.maxMp.value){
			GameManager.I.player.mp.value += (userPlayerData.incMp.value * Time.deltaTime);
			if(GameManager.I.player.mp.value >= userPlayerData.maxMp.value){
				GameManager.I.player.mp.value = userPlayerData.maxMp.value;
			}
		}
		if(isMove == false){
			_incSpTime += Time.deltaTime;
			if(_incSpTime >= 0.5f){
				sp.value += (userPlayerData.incSp.value * Time.deltaTime);
				if(sp.value >= userPlayerData.maxSp.value){
					sp.value = userPlayerData.maxSp.value;
				}
			}
		} else {
			sp.value -= (userPlayerData.decSp.value * Time.deltaTime);
			if(sp.value <= 0){
				sp.value = 0;
			}
			_incSpTime = 0;
		}
	}

	/// <summary>
	/// The 0.2 s wait keeps the jump from ending on the launch frame while the body still reports
	/// being on the ground.
	/// </summary>
	private void Update_Jump () {
		if(isJump == false){
			return;
		}
		_JumpTime += Time.deltaTime;
		if(_JumpTime >= 0.2f){
			if(physicsObject.IsGround() == true){
				EndAttack();
				isJump = false;
				_JumpTime = 0f;
				_jumpCount = 0;
				animator.SetBool("isJump", false);
				animator.SetInteger("jumpCount", _jumpCount);
			}
		}
	}

	/// <summary>
	/// Each frame first starts at most one queued swing, then checks whether the current swing has
	/// finished.
	/// </summary>
	private void Update_Attack () {
		_attackElapsedTime += Time.deltaTime;
		if(_attackList.Count > 0){
			AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
			// A queued press starts a swing when nothing is attacking or the current animation is
			// at least 99% played, so presses during a swing chain into the next combo step.
			if(isAttack == false || animatorInfo.normalizedTime >= 0.99f){
				float attack_elapsed_time = (float)_attackList[0];
				_attackList.RemoveAt(0);
				Attack(attack_elapsed_time);
			}
		}
		if(isAttack == false){
			return;
		}
		_attackTime += Time.deltaTime;
		// The 0.1 s wait lets the Animator move into an Attack-tagged state before its
		// normalizedTime is trusted.
		if(_attackTime >= 0.1f){
			if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack") == true){
				AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
				if(animatorInfo.normalizedTime >= 0.99f){
					EndAttack();
				}
			}
		}
	}

	/// <summary>
	/// A ground skill ends when its Skill-tagged animation is 99% played. A jump skill is instead
	/// finished by landing, which fires JumpSkillIn.
	/// </summary>
	private void Update_Skill(){
		if(isSkill == false){
			return;
		}
		this._skillTime += Time.deltaTime;
		if(this._skillTime >= 0.2f){
			if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Skill") == true){
				if(isJump == true){
					if(physicsObject.IsGround() == true){
						JumpSkillIn();
					}
				} else {
					AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
					if(animatorInfo.normalizedTime >= 0.99f){
						this.isSkill = false;
						this._skillTime = 0f;
						this._skillIndex = 0;
						attackHitFlag = false;

						animator.SetBool("isSkill", this.isSkill);
						animator.SetInteger("skillIndex", this._skillIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Hits are ignored while isDamage is set; it clears after more than 0.2 s, once the Animator
	/// has left the "Blow" state.
	/// </summary>
	private void Update_Damage(){
		if(this.isDamage == false){
			return;
		}
		this._damageTime += Time.deltaTime;
		if(this._damageTime > 0.2f){
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Blow") == false){
				this.isDamage = false;
				this._damageTime = 0f;
			}
		}
	}

	/// <summary>
	/// While a level-up animation plays, waits until the "Level Up" state is left. Otherwise it
	/// checks for enough experience, skipping while dead, in a portal or airborne.
	/// </summary>
	private void Update_LevelUp(){
		if(this.isLevelUp == true){
			this._levelUpTime += Time.deltaTime;
			if(this._levelUpTime >= 0.2f){
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Level Up") == false){
					this.isLevelUp = false;
					this._levelUpTime = 0f;
				}
			}
		} else {
			if(this.isDeath == true){
				return;
			}
			if(isPortal == true){
				return;
			}
			if(isJump == true){
				return;
			}
			// A maxExp of 0 would make exp >= maxExp always true and level up every frame, so it
			// stops the check.
			if(userPlayerData.maxExp.value == 0){
				return;
			}
			if(userPlayerData.exp.value >= userPlayerData.maxExp.value){
				LevelUp();
			}
		}
	}

	/// <summary>
	/// Counts the remaining invincibility down by frame time and hides the shield when it reaches
	/// zero.
	/// </summary>
	private void Update_Invincibile ()
	{
		if (isInvincibile == true){
			this._invincibileTime -= Time.deltaTime;
			if(_invincibileTime <= 0){
				this.shieldEffect.SetActive(false);
				this.isInvincibile = false;
				this._invincibileTime = 0;
			}
		}
	}

	/// <summary>
	/// Moves the body by the "Portal" animation's progress rather than by time.
	/// </summary>
	private void Update_Portal ()
	{
		if(isPortal == true){
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Portal") == true){
				AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
				if(animatorInfo.normalizedTime < 1.0f){
					// Target is 100 units above the portal, so at normalizedTime 0.5 the body is
					// halfway from _portalStartPos to that point.
					Vector3 endPos = StageManager.I.portalObject.gameObject.transform.position + new Vector3(0, 100f, 0);
					transform.position = Vector3.Lerp(_portalStartPos, endPos, animatorInfo.normalizedTime);
				}
			}
		}
	}

	void FixedUpdate () {
		if(GameManager.I.isPause == true){
			return;
		}
		FixedUpdate_Move();
	}

	/// <summary>
	/// Horizontal movement is refused during a jump skill, level-up or death. Each fixed step moves
	/// direction.x times the current speed and sets isMove for the walk animation and SP logic.
	/// </summary>
	private void FixedUpdate_Move () {
		if(IsJumpSkill() == false && isLevelUp == false && isDeath == false){
			if(direction.x != 0f) {
				this.isMove = true;
				float speed = userPlayerData.speed.value;
				// Only the first matching state scales speed. Example: speed 10 while attacking
				// with SP at 0 gives 10 × 0.3 × 0.5 = 1.5 per step.
				if(isJump == true){
					speed *= 1.2f;
				} else if(isAttack == true){
					speed *= 0.3f;
				} else if(isSkill == true){
					speed *= 0.5f;
				}
				if(sp.value <= 0){
					speed *= 0.5f;
				}
				float dx = (direction.x * speed);
				Vector3 pos = this.transform.localPosition;
				pos.x += dx;
				// Keeps the body at least 10 units inside the stage's movement lock range.
				if(pos.x < StageManager.I.moveLockMinXPos + 10f){
					pos.x = StageManager.I.moveLockMinXPos + 10f;
				} else if(pos.x > StageManager.I.moveLockMaxXPos - 10f){
					pos.x = StageManager.I.moveLockMaxXPos - 10f;
				}
				this.transform.localPosition = pos;
			} else {
				this.isMove = false;
			}
		} else {
			this.isMove = false;
		}
		animator.SetBool ("isWalk", this.isMove);
		// Facing follows the sign of direction.x by flipping the scale's x sign, and is frozen
		// during skills so the skill keeps its facing.
		if(this.isSkill == false){
			Vector3 s = transform.localScale;
			if (direction.x > 0){
				s.x = Mathf.Abs(s.x);
			} else if(direction.x < 0){
				s.x = -Mathf.Abs(s.x);
			}
			transform.localScale = s;
		}
	}

	/// <summary>
	/// Contact is ignored while dead, in a portal, levelling up, using a skill or already
	/// recovering from a hit.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D collider_) {
		if(this.isDeath == true){
			return;
		}
		if(isPortal == true){
			return;
		}
		if(this.isLevelUp == true){
			return;
		}
		if(this.isSkill == true){
			return;
		}
		if(isDamage == true){
			return;
		}
		if (collider_.gameObject.tag == "EnemyAttack"){
			AttackInfo info = collider_.gameObject.GetComponent<AttackInfo>();
			// The first hit starts invincibility for the artifact's duration if it is above 0 and
			// still deals its damage. Later hits while invincible are dropped entirely.
			if(this.isInvincibile == false){
				this._invincibileTime = userPlayerData.GetArtifactValue(ArtifactType.INVINCIBILE_P);
				if(this._invincibileTime > 0){
					this.shieldEffect.SetActive(true);
					this.isInvincibile = true;
					SoundManager.I.PlaySound("FX_LevelUp");
				}
			} else {
				return;
			}
			// Example: attack 50 against defence 20 gives (50 − 10) / 2 = 20, a random offset
			// within ±2, divided by attackDivision. Any base below 1 is raised to 1.
			float baseDamagePoint = Mathf.Max(1, (info.attack - userPlayerData.defence.value / 2) / 2);
			float range = (baseDamagePoint / 10);
			float damagePoint = (baseDamagePoint + Util.RandomMinMax(-range, range)) / info.attackDivision;
			float baseKnockBack = info.knockBack / 10;
			float knockBack = info.knockBack + Util.RandomMinMax(-baseKnockBack, baseKnockBack);
			// Critical when Util.GetPercent() is below the attacker's critical value. Damage then
			// doubles the damage and multiplies knockback by 1.1.
			bool is_critical = (Util.GetPercent() < info.critical) ? true : false;
			Vector3 dir = new Vector3(transform.position.x - info.position.x, 0, 0);

			if(UICommandDlg.invincibility == true){
				damagePoint = 0;
			}

			Damage(damagePoint, knockBack, dir.normalized, 1, is_critical);
			// Stops this player's collider from touching the same attack collider again, so one
			// attack object hits only once.
			Physics2D.IgnoreCollision(GetComponent<Rigidbody2D>().GetComponent<Collider2D>(), collider_, true);
			if(info.disposable == true){
				Destroy(collider_.gameObject);
			}
			this.isDamage = true;
			this._damageTime = 0f;
			// Airborne players take damage without the blow animation; Damage likewise skips
			// knockback for them.
			if(this.isJump == false){
				animator.SetTrigger("isBlow");
			}
			SoundManager.I.PlaySound("FX_Hit02");
		} else if(collider_.gameObject.tag == "DropItemObject"){
			DropItemObject dropItemObject = collider_.GetComponent<DropItemObject>();
			// enableGain gates collection; Gain() is called first, then the reward is added by
			// item type.
			if(dropItemObject.enableGain == true){
				dropItemObject.Gain();
				if(dropItemObject.itemType == ItemType.GOLD){
					UserInfo.I.gold.value += dropItemObject.count.value;
					SoundManager.I.PlaySound("FX_GetGold");
				} else if(dropItemObject.itemType == ItemType.JEWELRY){
					UserInfo.I.jewelry.value += dropItemObject.count.value;
					SoundManager.I.PlaySound("FX_GetDiamond");
				} else if(dropItemObject.itemType == ItemType.POTION_HP){
					userPlayerData.hpPotion.value += dropItemObject.count.value;
					SoundManager.I.PlaySound("FX_GetPotion");
				} else if(dropItemObject.itemType == ItemType.POTION_MP){
					userPlayerData.mpPotion.value += dropItemObject.count.value;
					SoundManager.I.PlaySound("FX_GetPotion");
				} else if(dropItemObject.itemType == ItemType.APPLE || dropItemObject.itemType == ItemType.BREAD || dropItemObject.itemType == ItemType.MEAT){
					// Unknown types fall into the APPLE branch through the default label. Example:
					// maxHp 200 with BREAD heals 40, capped at maxHp.
					float hp ;
					switch(dropItemObject.itemType){
					default:
					case ItemType.APPLE:
						hp = userPlayerData.maxHp.value * 0.1f;
						break;
					case ItemType.BREAD:
						hp = userPlayerData.maxHp.value * 0.2f;
						break;
					case ItemType.MEAT:
						hp = userPlayerData.maxHp.value * 0.5f;
						break;
					}
					GameManager.I.player.hp.value = Mathf.Min(GameManager.I.player.hp.value + hp, userPlayerData.maxHp.value);
					//エフェクト
					GameObject effect = EffectManager.I.CreateParticle("Particle-Heal");
					effect.transform.parent = this.character.transform;
					effect.transform.localPosition = Vector3.one;

					GraphicNumberText graphicNumberText = EffectManager.I.CreateGraphicNumberText("IncreaseHP_Player");
					graphicNumberText.transform.parent = GameManager.I.player.transform.parent;
					graphicNumberText.transform.position = GameManager.I.player.transform.position + new Vector3(0, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2, 0);
					graphicNumberText.SetNumber((int)hp);
					graphicNumberText.GetComponent<PhysicsObject>().AddForce(new Vector3(0, 3));

					SoundManager.I.PlaySound("FX_Recovery-Hp");

				} else if(dropItemObject.itemType == ItemType.ARTIFACT){
					// Marks the artifact as obtained for Main.I.playerId, saves at once and shows
					// the pickup dialog.
					UserInfo.I.playerDataList.dic[Main.I.playerId].obtainArtifactDataList.dic[dropItemObject.itemId].obtain = true;
					UserInfo.I.SaveData();
					GameUIManager.I.gainArtifactDlg.Enable(true, dropItemObject.itemId);
					SoundManager.I.PlaySound("FX_GetArtifact");

					if(Social.localUser.authenticated == true){
						// Progress is the obtained count out of 20 as a percentage; 5 artifacts
						// report 25.
						float percent = UserInfo.I.playerDataList.dic[Main.I.playerId].GetObtainArtifactCount() / 20f * 100f;
						Social.ReportProgress ("ACHIEVEMENT_ID_ARTIFACT", percent, null);
					}
				}
			}
		} else if(collider_.gameObject.tag == "Portal"){
			// Freezes input direction and physics and hides the game UI while the portal animation
			// carries the body.
			this.isPortal = true;
			this._portalTime = 0f;
			_portalStartPos = transform.position;
			this.direction = Vector3.zero;
			this.physicsObject.enabled = false;
			animator.SetBool("isPortal", true);
			GameUIManager.I.enableUI = false;
			SoundManager.I.PlaySound("FX_LevelUp");
			// Invoke finds the method by its string name, so renaming Portal would silently stop
			// the teleport one second later.
			Invoke("Portal", 1.0f);
		}
	}

	private void Portal(){
		StageManager.I.portalObject.Teleport();
	}

	/// <summary>
	/// A zero direction is accepted in every state except pause, so releasing input always stops
	/// movement. Non-zero input is refused while dead, in a portal, levelling up or during a jump
	/// skill.
	/// </summary>
	public void Move (float x_dir){
		if(GameManager.I.isPause == true){
			return;
		}
		if(x_dir != 0f) {
			if(isDeath == true){
				return;
			}
			if(isPortal == true){
				return;
			}
			if(isLevelUp == true){
				return;
			}
			if(IsJumpSkill() == true){
				return;
			}
		}
		Vector3 d = direction;
		d.x = x_dir;
		this.direction = d;
	}

	/// <summary>
	/// Press handler: ignores presses under 0.15 s apart, at full combo, or with two already
	/// queued. It records the time since the previous press for the private Attack to judge.
	/// </summary>
	public void Attack () {
		if(GameManager.I.isPause == true){
			return;
		}
		if(isDeath == true){
			return;
		}
		if(isPortal == true){
			return;
		}
		if(this.isLevelUp == true){
			return;
		}
		if(this.isSkill == true){
			return;
		}
		if(_attackElapsedTime < 0.15f){
			return;
		}
		if(_attackCombo >= 3){
			return;
		}
		if(_attackList.Count >= 2){
			return;
		}
		_attackList.Add(_attackElapsedTime);
		_attackElapsedTime = 0f;
	}

	/// <summary>
	/// Starts the next swing. A gap over 0.5 s, a jump or a previous swing that did not hit resets
	/// the combo and clears the queue. If a swing is still playing, the press is then dropped;
	/// otherwise it starts as step 1.
	/// </summary>
	private void Attack (float attack_elapsed_time) {
		if(_attackCombo >= 3){
			return;
		}
		float max_attack_elapsed_time = 0.5f;
		if(attack_elapsed_time > max_attack_elapsed_time || isJump == true || attackHitFlag == false){
			_attackList.Clear();
			_attackElapsedTime = 0f;
			this._attackCombo = 0;
			if(isAttack == true){
				return;
			}
		}
		// This class only clears attackHitFlag, so the combo advances past a swing only if the
		// flag is true when the next queued press is handled.
		this._attackCombo += 1;
		attackHitFlag = false;

		float attack = userPlayerData.attack.value;
		float critical = userPlayerData.critical.value;
		float knock_back;
		// Knockback grows with the combo: 0, 2, then 4 on step 3; jump attacks always use 4.
		if (isJump == true){
			knock_back = 4f;
		} else {
			if(_attackCombo == 3) {
				knock_back = 4f;
			} else if(_attackCombo == 2){
				knock_back = 2f;
			} else {
				knock_back = 0f;
			}
		}
		AttackInfo attackInfo = this.attackPoint.GetComponent<AttackInfo>();
		if(this.isJump == true){
			attackInfo.attackType = AttackInfo.AttakType.JUMP_ATTACK;
		} else {
			attackInfo.attackType = AttackInfo.AttakType.ATTACK;
		}
		attackInfo.position = this.transform.position;
		attackInfo.attack = attack;
		attackInfo.critical = critical;
		attackInfo.knockBack = knock_back;
		attackInfo.attackDivision = 1;

		this.isAttack = true;
		this._attackTime = 0;
		animator.SetBool("isAttack", true);
		animator.SetInteger("attackCombo", _attackCombo);
		if(_attackCombo == 3){
			SoundManager.I.PlaySound("FX_Attack02");
		} else if(_attackCombo == 2 || isJump == true){
			SoundManager.I.PlaySound("FX_Attack01");
		} else {
			SoundManager.I.PlaySound("FX_Attack00");
		}
	}

	/// <summary>
	/// Resets every piece of combo state and the Animator parameters; it does nothing when no
	/// attack is active.
	/// </summary>
	private void EndAttack (){
		if(this.isAttack == false){
			return;
		}
		_attackList.Clear();
		this.isAttack = false;
		this._attackTime = 0;
		_attackElapsedTime = 0f;
		this._attackCombo = 0;
		animator.SetBool("isAttack", false);
		animator.SetInteger("attackCombo", _attackCombo);
	}

	/// <summary>
	/// Allows a second jump only 0.1 s or more after the first and refuses a third. Starting a jump
	/// zeroes the attack combo.
	/// </summary>
	public void Jump () {
		if(GameManager.I.isPause == true){
			return;
		}
		if(this.isDeath == true){
			return;
		}
		if(this.isPortal == true){
			return;
		}
		if(this.isLevelUp == true){
			return;
		}
		if(this.isAttack == true){
			return;
		}
		if(this.isJump == true){
			if(_JumpTime < 0.1f){
				return;
			}
		}
		if(_jumpCount >= 2){
			return;
		}

		if(isSkill == true){
			return;
		}


		this.isJump = true;
		this._JumpTime = 0f;
		this._jumpCount += 1;
		_attackCombo = 0;
		_attackTime = 0f;
		animator.SetBool("isJump", true);
		animator.SetInteger("jumpCount", _jumpCount);
	}

	/// <summary>
	/// Applies the jump impulse, with a second jump at 70% force. Example: direction.x 1 gives
	/// (0.3, 2) normalized, about (0.15, 0.99), times the jump value.
	/// </summary>
	private void JumpIn(){
		physicsObject.Stop();
		float force = userPlayerData.jump.value;
		if(_jumpCount == 2){
			force *= 0.7f;
		}
		Vector3 f = new Vector3(direction.x * 0.3f, 2, 0);
		physicsObject.AddForce(f.normalized * force);
	}

	/// <summary>
	/// Ground skill using skillData[0]. It needs the ground, no other action active and MP at least
	/// the skill cost.
	/// </summary>
	public void Skill () {
		PlayerTable.SkillData skillData = Main.I.playerTable.list.dic[this.playerId].skillData[0];
		if (GameManager.I.isPause == true) {
			return;
		}
		if (this.physicsObject.IsGround() == false) {
			return;
		}
		if (this.isDeath == true) {
			return;
		}
		if (this.isPortal == true) {
			return;
		}
		if (this.isLevelUp == true) {
			return;
		}
		if (this.isAttack == true) {
			return;
		}
		if (this.isJump == true) {
			return;
		}
		if (this.isSkill == true) {
			return;
		}
		if (GameManager.I.player.mp.value < skillData.mp.value) {
			return;
		}

		float mp = skillData.mp.value;
		// An artifact value of 1 waives the cost, but the MP check above still requires enough MP
		// to cast.
		if (userPlayerData.GetArtifactValue (ArtifactType.MP_NOT_CONSUME_P) == 1) {
			mp = 0;
		}
		
		this.isSkill = true;
		this._skillTime = 0f;
		this._skillIndex = 1;
		GameManager.I.player.mp.value -= mp;
		animator.SetBool("isSkill", this.isSkill);
		animator.SetInteger("skillIndex", this._skillIndex);

		
		// Skill damage is the player's attack times the skill's atk multiplier, with fixed
		// critical 10 and knockback 10.
		AttackInfo attackInfo = this.attackPoint.GetComponent<AttackInfo>();
		attackInfo.attackType = AttackInfo.AttakType.SKILL;
		attackInfo.position = this.transform.position;
		attackInfo.attack = userPlayerData.attack.value * skillData.atk.value;
		attackInfo.critical = 10;
		attackInfo.knockBack = 10;
		attackInfo.attackDivision = 1;
		

		SoundManager.I.PlaySound("FX_Cries00");
		SoundManager.I.PlaySound("FX_Skill");
	}

	/// <summary>
	/// Air skill using skillData[1]. It is allowed only during a first jump at least 0.1 s old,
	/// with enough MP.
	/// </summary>
	public void JumpSkill () {
		PlayerTable.SkillData skillData = Main.I.playerTable.list.dic[this.playerId].skillData[1];
		if (GameManager.I.isPause == true){
			return;
		}
		if (this.physicsObject.IsGround() == true){
			return;
		}
		if(isDeath == true){
			return;
		}
		if(this.isLevelUp == true){
			return;
		}
		if(this.isAttack == true){
			return;
		}
		if(this.isJump == false){
			return;
		}
		if(this._JumpTime < 0.1f){
			return;
		}
		if(_jumpCount >= 2){
			return;
		}
		if(isSkill == true){
			return;
		}
		if(GameManager.I.player.mp.value < skillData.mp.value){
			return;
		}

		float mp = skillData.mp.value;
		if(userPlayerData.GetArtifactValue(ArtifactType.MP_NOT_CONSUME_P) == 1){
			mp = 0;
		}

		// Cancels current motion and pushes upward; the landing impact comes later from
		// Update_Skill calling JumpSkillIn once grounded.
		this.physicsObject.Stop();
		this.physicsObject.AddForce(new Vector3(0, 25, 0));

		this.isSkill = true;
		this._skillTime = 0f;
		this._skillIndex = 2;
		GameManager.I.player.mp.value -= mp;
		animator.SetBool("isSkill", this.isSkill);
		animator.SetInteger("skillIndex", this._skillIndex);
		SoundManager.I.PlaySound("FX_Cries00");
	}

	/// <summary>
	/// Landing impact of the jump skill: screen shake, a shockwave carrying attack × 2, a hit
	/// effect and ten debris stones.
	/// </summary>
	private void JumpSkillIn(){
		GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5, 5, 0), 1);
		SoundManager.I.PlaySound("FX_Attack03");

		GameObject effectObject = (GameObject)Instantiate(shockwavePrefab, transform.position, Quaternion.identity);
		effectObject.transform.parent = transform.parent;
		AttackInfo attackInfo = effectObject.GetComponent<AttackInfo>();
		attackInfo.attackType = AttackInfo.AttakType.JUMP_SKLL;
		attackInfo.position = this.transform.position;
		attackInfo.attack = userPlayerData.attack.value * 2;
		attackInfo.critical = 10;
		attackInfo.knockBack = 6;
		attackInfo.attackDivision = 1;

		GameObject effectObject2 = EffectManager.I.CreateEffect("EffectObject");
		effectObject2.transform.parent = this.transform.parent;
		effectObject2.transform.position = this.character.transform.position;
		effectObject2.GetComponent<Animator>().SetInteger("Index", 3);

		int count = 10;
		for(int i = 0 ; i < count ; ++i){
			int index = Random.Range(0, stoneObjectPrefab.Length);
			GameObject destroyObject = GameObject.Instantiate(stoneObjectPrefab[index]);
			destroyObject.transform.parent = transform.parent;
			// Each stone's scale is a random blend between 0.6 and 0.2.
			destroyObject.transform.localScale = Vector3.Lerp(new Vector3(0.6f, 0.6f, 1f), new Vector3(0.2f, 0.2f, 1f), Random.Range(0, 100) * 0.01f);
			PhysicsObject physicsObject = destroyObject.GetComponent<PhysicsObject>();
			// Random left or right, with an upward ratio of 1.5 to 2.9 because the integer
			// Random.Range excludes its maximum.
			Vector3 dir = new Vector3(Random.Range(0, 100) < 50 ? 1: -1, Random.Range(15, 30) * 0.1f, 0);
			// Each stone lands up to 25 units above or below the player's ground line, and its z
			// is that offset × 10 so depth order matches.
			physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + Random.Range(-25, 25);
			physicsObject.AddForce(dir.normalized * Random.Range(10, 30));
			physicsObject.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10);
		}
	}

	/// <summary>
	/// True only for skill index 2, the jump skill, which blocks movement input and motion.
	/// </summary>
	public bool IsJumpSkill() {
		if (isSkill == true && _skillIndex == 2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies damage to the player's hp, floored at 0, and shows a floating number. Grounded
	/// players are knocked along direction_, and a hit effect is shown when effect_index is above
	/// 0. Death follows when hp reaches 0.
	/// </summary>
	public void Damage(float damage_point, float knock_back, Vector3 direction_, int effect_index, bool is_critical) {
		if(is_critical == true){
			damage_point *= 2;
			knock_back *= 1.1f;
		}
		GameManager.I.player.hp.value -= damage_point;
		if(GameManager.I.player.hp.value <= 0f){
			GameManager.I.player.hp.value = 0f;
		}
		if(this.isJump == false){
			this.physicsObject.Stop();
			this.physicsObject.AddForce(new Vector3(direction_.normalized.x * knock_back, 0, 0));
		}
		BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
		// Hit effect position: a random point inside the collider's half-width on the side facing
		// the attacker, and up to 50 units up or down.
		Vector3 p = new Vector3(transform.position.x + Random.Range(0, collider.bounds.extents.x) * -direction_.x, transform.position.y + Random.Range(-50, 50), transform.position.z);
		GraphicNumberText damageNumber = EffectManager.I.CreateGraphicNumberText("DecreaseHP_Player");
		damageNumber.transform.parent = transform.parent;
		damageNumber.transform.position = transform.position + new Vector3(0, collider.size.y / 2, 0);
		damageNumber.SetNumber((int)damage_point);
		damageNumber.GetComponent<PhysicsObject>().AddForce(new Vector3(direction_.x * Random.Range(10, 12) * 0.1f, Random.Range(15, 20) * 0.1f, 0) * 12);

		if (effect_index > 0) {
			GameObject effectObject = EffectManager.I.CreateEffect ("EffectObject");
			effectObject.transform.parent = transform.parent;
			effectObject.transform.position = p;
			if (is_critical == true) {
				effectObject.transform.localScale = Vector3.one;
			} else {
				effectObject.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
			}
			effectObject.GetComponent<Animator> ().SetInteger ("Index", effect_index);
		}

		if(GameManager.I.player.hp.value <= 0f){
			Death();
		}
	}

	/// <summary>
	/// Ignored if already dead or in a portal. It ends debuffs and saves player data.
	/// </summary>
	public void Death () {
		if(this.isDeath == true){
			return;
		}
		if(isPortal == true){
			return;
		}
		this.isDeath = true;
		this._deathTime = 0f;
		this.animator.SetBool("isDeath", true);
		this.GetComponent<Debuff>().EndDebuff();

		UserInfo.I.SaveData();

		SoundManager.I.PlaySound("FX_PlayerDeath");
	}

	/// <summary>
	/// Revives with 30% of max HP, MP raised to at least 30% of max, full SP and 3 seconds of
	/// invincibility.
	/// </summary>
	public void Alive (){
		if(this.isDeath == false){
			return;
		}
		this.isDeath = false;
		this._deathTime = 0f;
		this.animator.SetBool("isDeath", false);

		GameObject effectObject = EffectManager.I.CreateEffect("AliveEffect");
		effectObject.transform.parent = transform.parent;
		effectObject.transform.position = new Vector3(this.transform.position.x, this.physicsObject.groundYPos, this.transform.position.z);
		effectObject.transform.localScale = Vector3.one;
		
		hp.value = userPlayerData.maxHp.value * 0.3f;
		mp.value = Mathf.Max(mp.value, userPlayerData.maxMp.value * 0.3f);
		sp.value = userPlayerData.maxSp.value;

		this.shieldEffect.SetActive(true);
		this.isInvincibile = true;
		this._invincibileTime = 3;
		
		SoundManager.I.PlaySound("FX_Alive");
	}

	/// <summary>
	/// Ignored when dead, in a portal or at the table's max level. Raises the level and grants 5
	/// stat points.
	/// </summary>
	public void LevelUp () {
		if(isDeath == true){
			return;
		}
		if(isPortal == true){
			return;
		}
		int max_level = Main.I.playerTable.list.dic[Main.I.playerId].maxLevel.value;
		if(userPlayerData.level.value >= max_level){
			return;
		}
		isLevelUp = true;
		_levelUpTime = 0f;
		animator.SetTrigger("isLevelUp");

		GameObject effectObject = EffectManager.I.CreateEffect("LevelUpEffect");
		effectObject.transform.parent = transform.parent;
		effectObject.transform.position = new Vector3(this.transform.position.x, this.physicsObject.groundYPos, this.transform.position.z);
		effectObject.transform.localScale = Vector3.one;
		
		userPlayerData.level.value += 1;
		// Experience carries over: exp 120 with maxExp 100 leaves 20. Reaching max level sets exp
		// to 0.
		if(userPlayerData.level.value >= max_level){
			userPlayerData.exp.value = 0;
		} else {
			userPlayerData.exp.value = Mathf.Max(0, userPlayerData.exp.value - userPlayerData.maxExp.value);
		}
		userPlayerData.statPoint.value += 5;
		// SetValue and CheckArtifactSlot run after the level change. If maxExp is then 0, exp is
		// cleared.
		userPlayerData.SetValue();
		userPlayerData.CheckArtifactSlot();
		if(userPlayerData.maxExp.value == 0){
			userPlayerData.exp.value = 0;
		}
		// Restores half of max HP, capped at max, and fills MP and SP.
		GameManager.I.player.hp.value = Mathf.Min(GameManager.I.player.hp.value + userPlayerData.maxHp.value * 0.5f, userPlayerData.maxHp.value);
		GameManager.I.player.mp.value = userPlayerData.maxMp.value;
		sp.value = userPlayerData.maxSp.value;
		
		UserInfo.I.SaveData();
		
		SoundManager.I.PlaySound("FX_LevelUp");

		// Only the highest threshold reached is reported on each level-up, and only when the
		// platform user is signed in.
		if(Social.localUser.authenticated == true){
			if(userPlayerData.level.value >= 30){
				Social.ReportProgress ("ACHIEVEMENT_ID_LEVEL_30", 100f, null);
			} else if(userPlayerData.level.value >= 20){
				Social.ReportProgress ("ACHIEVEMENT_ID_LEVEL_20", 100f, null);
			} else if(userPlayerData.level.value >= 10){
				Social.ReportProgress ("ACHIEVEMENT_ID_LEVEL_10", 100f, null);
			} else if(userPlayerData.level.value >= 5){
				Social.ReportProgress ("ACHIEVEMENT_ID_LEVEL_5", 100f, null);
			}
		}
	}
}
