/*
 * Runs one enemy in a side-view brawler: a timer rolls its next behaviour state from a personality
 * table, it walks along x toward or away from the player, starts melee attacks and cooldown
 * skills, and takes hits from player attack triggers. Update advances the state, attack, skill,
 * damage and stun timers each frame, and FixedUpdate moves the enemy; both stop while the game is
 * paused. SetValue scales the stats by level and builds the HP gauge, and it must run before any
 * hit lands. Death pays out gold, artifacts, healing, experience and score, then DeathIn removes
 * the enemy from the stage lists and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EnemyBase : MonoBehaviour
{
	/// <summary>
	/// BOSS is passed on to the HP gauge as its boss flag in CreateHpGauge.
	/// </summary>
	public enum Type
	{
		NORMAL,
		BOSS,
	}

	/// <summary>
	/// SetNextState casts a table column index straight to State, so this order (WAIT, MOVE, GUARD,
	/// ATTACK) must match the table's columns.
	/// </summary>
	public enum State
	{
		WAIT,
		MOVE,
		GUARD,
		ATTACK,
	}

	/// <summary>
	/// The numeric value picks the row of the SetNextState table, so this order must match the
	/// table's rows.
	/// </summary>
	public enum Personality
	{
		RATIONAL,	// 이성적
		COWARD,		// 소심한
		AGGRESSIVE,	// 공격적
		BOSS,		// 보스
	}

	public GameObject character;
	public GameObject attackPoint;
	public GameObject hpGaugePrefab;
	public int monsterId;
	public Personality personality;
	/// <summary>
	/// In GUARD, the enemy retreats until it is this far from the player along x.
	/// </summary>
	public float guardRange;
	/// <summary>
	/// In MOVE and ATTACK, the enemy closes in until it is this far from the player along x, and it
	/// attacks within this x distance.
	/// </summary>
	public float attackRange;
	/// <summary>
	/// Copied into the attack point's attackDivision, which the hit code divides damage by.
	/// </summary>
	public int attackCount = 1;
	/// <summary>
	/// When true, hits never trigger the Blow animation. When false, Blow plays only while the
	/// enemy is not attacking, using a skill or stunned.
	/// </summary>
	public bool ignoreBlowDuringAttack;
	public bool enableSkillAttack;
	/// <summary>
	/// A skill fires only when the player's x distance is beyond attackRange and below this value.
	/// </summary>
	public float skillRange;
	/// <summary>
	/// Seconds of cooldown that _skillTime must reach before a skill can start.
	/// </summary>
	public float skillCollTime;
	/// <summary>
	/// A percentage that shortens the base 3-second stun; see Update_Stun.
	/// </summary>
	public float stunResistance;

	public ProtectInt level = new ProtectInt();
	public ProtectFloat maxHp = new ProtectFloat();
	public ProtectFloat hp = new ProtectFloat();
	public ProtectFloat atk = new ProtectFloat();
	public ProtectFloat def = new ProtectFloat();
	public ProtectFloat attack = new ProtectFloat();
	public ProtectFloat defence = new ProtectFloat();
	public ProtectFloat critical = new ProtectFloat();
	public ProtectFloat speed = new ProtectFloat();
	public ProtectInt exp = new ProtectInt();
	public ProtectInt score = new ProtectInt();
	public ProtectInt gold = new ProtectInt();

	/// <summary>
	/// Loaded in Awake and loaded again in SetValue, because SetValue can run with a different
	/// monsterId.
	/// </summary>
	public MonsterTable.MonsterData monsterData { get; protected set; }
	public Animator animator { get; protected set; }
	public PhysicsObject physicsObject { get; protected set; }
	public Type type { get; protected set; }
	public State state { get; protected set; }
	public Vector3 direction { get; protected set; }
	public bool isAttack { get; protected set; }
	public bool isMove { get; protected set; }
	public bool isSkill { get; protected set; }
	public bool isDamage { get; protected set; }
	public bool isDeath { get; protected set; }
	public bool isStun { get; protected set; }

	protected float _stateTime;
	protected float _attackTime;
	protected float _moveTime;
	/// <summary>
	/// _skillTime serves two purposes: it counts the cooldown while no skill runs and the elapsed
	/// skill time while one does. SetSkillStep resets it.
	/// </summary>
	protected int _skillStep;
	protected float _skillTime;
	protected float _damageTime;
	protected float _deathTime;
	protected float _stunTime;

	private EnemyHPGauge _hpGauge;
	private GameObject _stunEffect;

	private void Awake()
	{
		// monsterId must already be set, because the table lookup happens here, before Start.
		monsterData = Main.I.monsterTable.list.dic[monsterId];
		animator = GetComponent<Animator>();
		physicsObject = GetComponent<PhysicsObject>();
	}

	private void Start()
	{
		// Every enemy starts by approaching the player, and SetNextState first runs after 3
		// seconds.
		SetState(State.MOVE);

		isAttack = false;
		isMove = false;
		isSkill = false;
		isDamage = false;
		isDeath = false;
		isStun = false;
	}

	// Update is called once per frame
	private void Update()
	{
		if (GameManager.I.isPause)
		{
			return;
		}

		// The state timer runs before the attack and skill checks, so a state change made this
		// frame is seen by them in the same frame.
		Update_State();
		Update_Attack();
		Update_Skill();
		Update_Damage();
		Update_Stun();
	}

	private void Update_State()
	{
		// Dead or stunned enemies freeze their state timer. Stun then forces WAIT, so the timer
		// restarts after the stun.
		if (isDeath)
		{
			return;
		}

		if (isStun)
		{
			return;
		}

		_stateTime += Time.deltaTime;

		// Each state lasts a fixed time before a new one is rolled: WAIT 1 s, MOVE 3 s, GUARD 1.5
		// s, ATTACK 5 s. Attack and skill endings force WAIT early through SetState.
		switch (state)
		{
		case State.WAIT:
			if (_stateTime >= 1.0f)
			{
				SetNextState();
			}
			break;
		case State.MOVE:
			if (_stateTime >= 3.0f)
			{
				SetNextState();
			}
			break;
		case State.GUARD:
			if (_stateTime >= 1.5f)
			{
				SetNextState();
			}
			break;
		case State.ATTACK:
			if (_stateTime >= 5.0f)
			{
				SetNextState();
			}
			break;
		}
	}

	private void Update_Attack()
	{
		if (isAttack)
		{
			_attackTime += Time.deltaTime;

			// The 0.2 s delay gives the animator time to enter the Attack state after the trigger.
			// Without it, the check would pass at once and end the attack on its first frame.
			if (_attackTime >= 0.2f)
			{
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
				{
					isAttack = false;
					_attackTime = 0.0f;
					animator.SetBool("isAttack", false);
					// After every attack the enemy pauses in WAIT for at least 1 s before rolling
					// again.
					SetState(State.WAIT);
				}
			}
		}
		else
		{
			if (isDeath)
			{
				return;
			}

			if (isStun)
			{
				return;
			}

			if (isSkill)
			{
				return;
			}

			if (GameManager.I.player.isDeath)
			{
				return;
			}

			if (GameManager.I.player.isPortal)
			{
				return;
			}

			// Attacks start only in the ATTACK state, and only when the player is within
			// attackRange along x. The y gap is ignored.
			if (state != State.ATTACK)
			{
				return;
			}

			float distance_x = GameManager.I.player.transform.position.x - transform.position.x;

			if (Mathf.Abs(distance_x) <= attackRange)
			{
				Attack();
			}
		}
	}

	/// <summary>
	/// The base class only counts the cooldown and starts the skill. While a skill runs, overrides
	/// advance and end it.
	/// </summary>
	protected virtual void Update_Skill()
	{
		if (isSkill)
		{
		}
		else
		{
			if (enableSkillAttack)
			{
				_skillTime += Time.deltaTime;

				// The cooldown keeps accumulating while the other conditions fail, so the skill
				// fires on the first frame they all hold.
				if (_skillTime >= skillCollTime)
				{
					if (isDeath)
					{
						return;
					}

					if (isStun)
					{
						return;
					}

					if (isAttack)
					{
						return;
					}

					if (isSkill)
					{
						return;
					}

					if (GameManager.I.player.isDeath)
					{
						return;
					}

					if (GameManager.I.player.isPortal)
					{
						return;
					}

					if (state != State.ATTACK)
					{
						return;
					}

					float distance_x = Mathf.Abs(GameManager.I.player.transform.position.x - transform.position.x);

					// The skill covers the band between melee reach and skillRange. For example,
					// with attackRange 100 and skillRange 400, a player 250 away triggers it and
					// one 80 away gets a normal attack instead.
					if (distance_x > attackRange)
					{
						if (distance_x < skillRange)
						{
							Skill();
						}
					}
				}
			}
		}
	}

	private void Update_Damage()
	{
		if (isDamage)
		{
			_damageTime += Time.deltaTime;

			// As in Update_Attack, the 0.1 s delay lets the Blow animation start before its end is
			// checked.
			if (_damageTime >= 0.1f)
			{
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Blow"))
				{
					isDamage = false;
					_damageTime = 0.0f;
				}
			}
		}
	}

	private void Update_Stun()
	{
		if (isStun)
		{
			// For example, a resistance of 25 gives 3 × 0.75 = 2.25 s. A resistance of 100 gives
			// 0, so the stun ends on the next frame.
			float time = 3.0f * (1.0f - (stunResistance / 100.0f));     //스턴 저항 계산

			_stunTime += Time.deltaTime;

			if (_stunTime >= time)
			{
				isStun = false;
				_stunTime = 0.0f;

				if (_stunEffect != null)
				{
					Destroy(_stunEffect);
					_stunEffect = null;
				}
			}
		}
	}

	private void FixedUpdate()
	{
		if (GameManager.I.isPause)
		{
			return;
		}

		FixedUpdate_Move();
	}

	/// <summary>
	/// Picks a target x for the current state, steps toward it, and faces the enemy along its
	/// movement or toward the player.
	/// </summary>
	private void FixedUpdate_Move()
	{
		if (isDeath)
		{
			return;
		}

		Vector3 player_pos = GameManager.I.player.transform.position;
		float distance_x = player_pos.x - transform.position.x;
		float distance_x_abs = Mathf.Abs(distance_x);
		// When the player is at exactly the same x, direction_x is 1, as if the player stood to the
		// right.
		float direction_x = Mathf.Sign(distance_x);
		Vector3 destination_pos = transform.position;

		switch (state)
		{
		case State.MOVE:
		case State.ATTACK:
			// For example, with the player at x 500, the enemy at 200 and attackRange 100, the
			// target becomes 400: the point attackRange short of the player on the enemy's side.
			// Inside that range the enemy stays put.
			if (distance_x_abs > attackRange)
			{
				destination_pos.x = player_pos.x - (direction_x * attackRange);
			}
			break;
		case State.GUARD:
			// GUARD only pushes outward. An enemy already farther than guardRange stays put
			// instead of closing in.
			if (distance_x_abs < guardRange)
			{
				destination_pos.x = player_pos.x - (direction_x * guardRange);
			}
			break;
		}

		float d_x = destination_pos.x - transform.position.x;
		float d_x_abs = Mathf.Abs(d_x);
		isMove = false;

		// Walking is suppressed while knockback acceleration is at least 1 along x, while the
		// player is dead, and during an attack, skill or stun.
		if (Mathf.Abs(physicsObject.acceleration.x) < 1.0f && GameManager.I.player.isDeath == false
			&& d_x_abs > 0.0f && isAttack == false && isSkill == false && isStun == false)
		{
			isMove = true;
			direction = new Vector3(d_x, 0.0f, 0.0f).normalized;
			// Speed is added once per physics step with no deltaTime scaling, so it is measured in
			// units per fixed step.
			float speed_ = speed.value;
			float s_x = direction.x * speed_;
			Vector3 new_pos = transform.position;

			// Clamps the last step so the enemy lands exactly on the target instead of
			// overshooting and jittering around it.
			if (Mathf.Abs(s_x) > d_x_abs)
			{
				new_pos = destination_pos;
			}
			else
			{
				new_pos.x += s_x;
			}

			transform.position = new_pos;
		}
		else if (isAttack == false && isSkill == false && isStun == false)
		{
			// An idle enemy still turns to face the player, but keeps its facing during an attack,
			// skill or stun.
			direction = new Vector3(distance_x, 0.0f, 0.0f).normalized;
		}

		animator.SetBool("isWalk", isMove);

		Vector3 local_scale = transform.localScale;

		// A zero direction leaves the sprite's facing unchanged.
		if (direction.x > 0)
		{
			local_scale.x = Mathf.Abs(local_scale.x);
		}
		else if (direction.x < 0)
		{
			local_scale.x = -Mathf.Abs(local_scale.x);
		}

		transform.localScale = local_scale;
	}

	private void OnTriggerEnter2D(Collider2D collider_)
	{
		if (isDeath)
		{
			return;
		}

		// Only objects tagged PlayerAttack do damage. Each must carry an AttackInfo.
		if (collider_.gameObject.tag == "PlayerAttack")
		{
			UserInfo.PlayerData player_data = GameManager.I.player.userPlayerData;
			AttackInfo attack_info = collider_.gameObject.GetComponent<AttackInfo>();

			float attack_double = player_data.GetArtifactValue(ArtifactType.ATK_DOUBLE_P);
			// The ATK_DOUBLE_P artifact value multiplies the attack only when it is positive.
			float attack_ = (attack_double > 0) ? attack_info.attack * attack_double : attack_info.attack;
			float critical_ = attack_info.critical;

			// For example, attack 100 against defence 40 gives (100 − 20) / 2 = 40, with ±4 random
			// spread. With attackDivision 2 the hit deals 18–22, and a critical doubles that later
			// in Damage. Damage never drops below 1 before the split.
			float d_value = Mathf.Max(1.0f, (attack_ - (defence.value / 2.0f)) / 2.0f);
			float disperse_range = d_value / 10.0f;
			float minimum = (d_value + Util.RandomMinMax(-disperse_range, disperse_range)) / attack_info.attackDivision;
			float knock_back_range = attack_info.knockBack / 10.0f;
			float knock_back = attack_info.knockBack + Util.RandomMinMax(-knock_back_range, knock_back_range);
			// The hit is critical when the percent roll is below the attack's critical value.
			bool critical = (Util.GetPercent() < critical_) ? true : false;
			// Knockback pushes away from where the attack was registered, along x only.
			Vector3 direction_ = new Vector3(transform.position.x - attack_info.position.x, 0.0f, 0.0f);

            if (UICommandDlg.slayer)
            {
                // While this flag is set, damage equals the enemy's remaining hp, so the hit
                // brings hp to zero.
                minimum = hp.value;
            }

			Damage(minimum, knock_back, direction_.normalized, 1, critical);
			// Each attack collider can hit this enemy at most once, because further contacts with
			// it are ignored from now on.
			Physics2D.IgnoreCollision(GetComponent<Rigidbody2D>().GetComponent<Collider2D>(), collider_, true);

			// Disposable attacks such as projectiles are removed on their first hit.
			if (attack_info.disposable)
			{
				Destroy(collider_.gameObject);
			}

			isDamage = true;
			_damageTime = 0.0f;

			if (critical)
			{
				SoundManager.I.PlaySound("FX_Hit03");
			}
			else
			{
				SoundManager.I.PlaySound("FX_Hit00");
			}

			// Normal and jump attacks add to the combo only on the first enemy they hit in a
			// swing, because attackHitFlag is set true below. Skills add on every enemy hit, and a
			// jump skill also stuns.
			switch (attack_info.attackType)
			{
			case AttackInfo.AttakType.ATTACK:
				if (!GameManager.I.player.attackHitFlag)
				{
					GameManager.I.AddComboCount();
				}
				break;
			case AttackInfo.AttakType.SKILL:
			default:
				GameManager.I.AddComboCount();
				break;
			case AttackInfo.AttakType.JUMP_ATTACK:
				if (!GameManager.I.player.attackHitFlag)
				{
					GameManager.I.AddComboCount();
				}
				break;
			case AttackInfo.AttakType.JUMP_SKLL:
				GameManager.I.AddComboCount();
				Stun();
				break;
			}

			GameManager.I.player.attackHitFlag = true;

			if (critical)
			{
				// Critical hits heal the player's hp and mp by artifact amounts, capped at their
				// maximums. Effects and sounds play only for a positive amount.
				float hp_value = GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.CRT_ATK_HP_REGEN_P);
				float mp_value = GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.CRT_ATK_MP_REGEN_P);

				GameManager.I.player.hp.value = Mathf.Min(GameManager.I.player.userPlayerData.maxHp.value, GameManager.I.player.hp.value + hp_value);
				GameManager.I.player.mp.value = Mathf.Min(GameManager.I.player.userPlayerData.maxMp.value, GameManager.I.player.mp.value + mp_value);

				if (hp_value > 0)
				{
					GameObject particle_ = EffectManager.I.CreateParticle("Particle-Heal");
					particle_.transform.parent = GameManager.I.player.character.transform;
					particle_.transform.localPosition = Vector3.one;

					GraphicNumberText inc_hp = EffectManager.I.CreateGraphicNumberText("IncreaseHP_Player");
					inc_hp.transform.parent = GameManager.I.player.transform.parent;
					inc_hp.transform.position = GameManager.I.player.transform.position + new Vector3(0.0f, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f);
					inc_hp.SetNumber((int)hp_value);
					inc_hp.GetComponent<PhysicsObject>().AddForce(new Vector3(0.0f, 3.0f));

					SoundManager.I.PlaySound("FX_Recovery-Hp");
				}

				if (mp_value > 0)
				{
					GameObject particle_ = EffectManager.I.CreateParticle("Particle-Heal_Mp");
					particle_.transform.parent = GameManager.I.player.character.transform;
					particle_.transform.localPosition = Vector3.one;

					GraphicNumberText inc_mp = EffectManager.I.CreateGraphicNumberText("IncreaseMP_Player");
					inc_mp.transform.parent = GameManager.I.player.transform.parent;
					inc_mp.transform.position = GameManager.I.player.transform.position + new Vector3(0.0f, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f);
					inc_mp.SetNumber((int)mp_value);
					inc_mp.GetComponent<PhysicsObject>().AddForce(new Vector3(0.0f, 3.0f));
                    SoundManager.I.PlaySound("FX_Recovery-Mp");
                }
			}

			if (!ignoreBlowDuringAttack)
			{
				if (!isAttack && !isSkill && !isStun)
				{
					animator.SetTrigger("isBlow");
				}
			}
		}
	}

	/// <summary>
	/// Arms the attack point with this enemy's attack for the coming swing. The hitbox timing
	/// itself is driven by the animation.
	/// </summary>
	public virtual void Attack()
	{
		if (isAttack)
		{
			return;
		}

		// A zero direction means no facing has been set yet, so the attack is skipped.
		if (direction == Vector3.zero)
		{
			return;
		}

		isAttack = true;
		_attackTime = 0.0f;
		animator.SetTrigger("isAttack");

		AttackInfo attack_point = attackPoint.GetComponent<AttackInfo>();
		attack_point.attackType = AttackInfo.AttakType.ATTACK;
		attack_point.position = transform.position;
		attack_point.attack = attack.value;
		attack_point.attackDivision = attackCount;
	}

	/// <summary>
	/// Marks the skill as running, resets _skillTime so it now counts skill duration, and starts
	/// the animator's first skill.
	/// </summary>
	public virtual void Skill()
	{
		if (isSkill)
		{
			return;
		}

		isSkill = true;
		_skillTime = 0.0f;
		animator.SetTrigger("isSkill");
		animator.SetInteger("SkillIndex", 0);
		SetSkillStep(0);

		SoundManager.I.PlaySound("FX_BossSkill");
	}

	public void Damage(float damage_point, float knock_back, Vector3 direction_, int effect_index, bool is_critical)
	{
		// A critical hit doubles the damage and adds 10% to the knockback.
		if (is_critical)
		{
			damage_point *= 2.0f;
			knock_back *= 1.1f;
		}

		// Hp is clamped at 0 so the gauge ratio never goes negative.
		hp.value -= damage_point;

		if (hp.value <= 0.0f)
		{
			hp.value = 0.0f;
		}

		// The velocity is cleared before the knockback force is applied, so the push does not
		// stack with earlier movement.
		physicsObject.Stop();
		physicsObject.AddForce(new Vector3(direction_.normalized.x * knock_back, 0.0f, 0.0f));

		BoxCollider2D bc_2d = GetComponent<BoxCollider2D>();

		// The hit effect spawns at a random point between the enemy's centre and its edge facing
		// the attacker, with random vertical spread.
		Vector3 ef_position = new Vector3(
			transform.position.x + (Random.Range(0.0f, bc_2d.bounds.extents.x) * -direction_.x),
			transform.position.y + Random.Range(-50, 50),
			transform.position.z);

		GraphicNumberText text_num = null;

		if (is_critical)
		{
			text_num = EffectManager.I.CreateGraphicNumberText("DecreaseHP_Enemy_Critical");
		}
		else
		{
			text_num = EffectManager.I.CreateGraphicNumberText("DecreaseHP_Enemy");
		}

		text_num.transform.parent = transform.parent;
		text_num.transform.position = transform.position + new Vector3(0.0f, bc_2d.size.y / 2.0f, 0.0f);
		// The damage number is truncated, so 21.8 shows as 21.
		text_num.SetNumber((int)damage_point);
		text_num.GetComponent<PhysicsObject>().AddForce(new Vector3(direction_.x * Random.Range(10, 12) * 0.1f, Random.Range(15, 20) * 0.1f, 0.0f) * 12.0f);

		if (is_critical)
		{
			GraphicText text_ = EffectManager.I.CreateGraphicText("GraphicText");
			text_.transform.parent = transform.parent;
			text_.transform.localPosition = ef_position + new Vector3(0.0f, 100.0f, 0.0f);
			text_.transform.localScale = Vector3.one;
			text_.SetText(0);
			text_.GetComponent<Animator>().SetTrigger("isCritical");
		}

		// The hit handler passes 1, so an effect is always spawned for player hits. Crits use full
		// scale and normal hits half scale.
		if (effect_index > 0)
		{
			GameObject effect_ = EffectManager.I.CreateEffect("EffectObject");
			effect_.transform.parent = transform.parent;
			effect_.transform.position = ef_position;

			if (is_critical)
			{
				effect_.transform.localScale = Vector3.one;
			}
			else
			{
				effect_.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			}

			effect_.GetComponent<Animator>().SetInteger("Index", effect_index);
		}

		// _hpGauge is created in SetValue, so hits before SetValue cannot update a gauge.
		_hpGauge.SetHpValue((hp.value / maxHp.value));

		if (hp.value <= 0.0f)
		{
			Death();
		}
	}

	public void Death()
	{
		// Guards against running the rewards twice, because Damage can call this again on later
		// hits at 0 hp.
		if (isDeath)
		{
			return;
		}

		isDeath = true;
		_deathTime = 0.0f;
		animator.SetBool("isDeath", true);

		// The 0.5 s delay lets the death animation play before DeathIn removes the object.
		Invoke("DeathIn", 0.5f);

		if (_hpGauge != null)
		{
			Destroy(_hpGauge.gameObject);
			_hpGauge = null;
		}

		if (_stunEffect != null)
		{
			Destroy(_stunEffect);
			_stunEffect = null;
		}

		StageTable.StageData stage_data = Main.I.stageTable.list.dic[Main.I.playStageId];
        BoxCollider2D bc2 = GetComponent<BoxCollider2D>();


        // Gold drops on a percent roll. For example, with gold 10, GOLD_UP 0.2 and GOLD_DOUBLE_P
        // 2, the drop is 10 + 2 + 10 = 22. GOLD_UP is used as a direct fraction, while the double
        // artifacts only add their excess over 1.
        if (Util.GetPercent() < monsterData.goldPercent.value)
		{
			float pos_x = transform.position.x;
			float pos_y = transform.position.y + bc2.size.y * 0.5f;
			int g = gold.value;
			int by_potion = (int)((float)g * GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_UP) + 0.5f);
			int double_g = (int)((float)g * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_DOUBLE_P) - 1.0f));
			int boss_double = (monsterData.id == stage_data.bossId)
				? (int)((float)g * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.BOSS_KILL_POINT_DOUBLE) - 1.0f)) : 0;
			g = g + by_potion + double_g + boss_double;
			ObjectManager.I.CreateGold(pos_x, pos_y, g);
		}

        // Only the stage boss rolls for an artifact. One roll is checked against cumulative
        // percents; for example, entries of 5 and 10 with a roll of 7 pick the second. The loop
        // stops at the chosen entry even when the player already owns it, so nothing drops in that
        // case.
        if (monsterData.id == stage_data.bossId)
		{
			float percnet = Util.GetPercent();
			float by_percent = 0.0f;

			for (int i = 0; i < stage_data.artifactDataList.list.Count; i++)
			{
				StageTable.StageArtifactData data_ = stage_data.artifactDataList.list[i];
				by_percent += data_.percent.value;

				if (percnet < by_percent)
				{
					if (!GameManager.I.player.userPlayerData.obtainArtifactDataList.dic[data_.id].obtain)
					{
						GameObject item_obj = ObjectManager.I.CreateObject("Artifact");
						item_obj.transform.parent = transform.parent;
						PhysicsObject ph = item_obj.GetComponent<PhysicsObject>();
						// The drop lands near the player's ground line, and z comes from that
						// offset, so lower items sort in front.
						ph.groundYPos = GameManager.I.player.physicsObject.groundYPos + Random.Range(-5, 10);
						Vector3 force_ = new Vector3(Random.Range(0, 100) < 50 ? 1 : -1, Random.Range(15, 30) * 0.1f, 0.0f);
						ph.AddForce(force_.normalized * Random.Range(10, 20));
						item_obj.transform.position = new Vector3(transform.position.x, transform.position.y + (bc2.size.y * 0.5f), (ph.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10);
						item_obj.GetComponent<DropItemObject>().SetItemId(data_.id);
						item_obj.GetComponent<ArtifactObject>().SetArtifact(data_.id);
					}

					break;
				}
			}
		}

		// The ENEMY_KILL_HP_REGEN artifact heals the player on each kill, capped at max hp.
		float kill_heal = GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.ENEMY_KILL_HP_REGEN);
		GameManager.I.player.hp.value = Mathf.Min(GameManager.I.player.userPlayerData.maxHp.value, GameManager.I.player.hp.value + kill_heal);

		if (kill_heal > 0)
		{
			GameObject particle_ = EffectManager.I.CreateParticle("Particle-Heal");
			particle_.transform.parent = GameManager.I.player.character.transform;
			particle_.transform.localPosition = Vector3.one;

			GraphicNumberText inc_hp = EffectManager.I.CreateGraphicNumberText("IncreaseHP_Player");
			inc_hp.transform.parent = GameManager.I.player.transform.parent;
			inc_hp.transform.position = GameManager.I.player.transform.position + new Vector3(0.0f, GameManager.I.player.GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f);
			inc_hp.SetNumber((int)kill_heal);
			inc_hp.GetComponent<PhysicsObject>().AddForce(new Vector3(0.0f, 3.0f));

			SoundManager.I.PlaySound("FX_Recovery-Hp");
		}

		int maxlevel = Main.I.playerTable.list.dic[Main.I.playerId].maxLevel.value;

		// Experience is awarded only below the player's max level. EXP_UP_P and
		// BOSS_KILL_POINT_DOUBLE each add only their excess over 1.
		if (GameManager.I.player.userPlayerData.level.value < maxlevel)
		{
			int exp_ = exp.value;

			int by_potion = (int)((float)exp_ * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.EXP_UP_P) - 1.0f));
			int boss_double = (monsterData.id == stage_data.bossId)
				? (int)((float)exp_ * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.BOSS_KILL_POINT_DOUBLE) - 1.0f)) : 0;
			GameManager.I.player.userPlayerData.exp.value += exp_ + by_potion + boss_double;
		}

		UserInfo.I.score.value += score.value;
        UserInfo.I.killCount.value++;

        // Each kill reports only the highest kill threshold reached so far, and only when a
        // platform user is signed in.
        if (Social.localUser.authenticated)
        {
            if (UserInfo.I.killCount.value >= 50000)
            {
                // 몬스터 사냥 50000
                Social.ReportProgress("ACHIEVEMENT_ID_KILL_50000", 100.0f, null);
            }
            else if (UserInfo.I.killCount.value >= 10000)
            {
                // 몬스터 사냥 10000
                Social.ReportProgress("ACHIEVEMENT_ID_KILL_10000", 100.0f, null);
            }
            else if (UserInfo.I.killCount.value >= 1000)
            {
                // 몬스터 사냥 1000
                Social.ReportProgress("ACHIEVEMENT_ID_KILL_1000", 100.0f, null);
            }
        }
    }

	/// <summary>
	/// Runs after the death animation delay. It removes this enemy from the stage's enemy and boss
	/// lists, then destroys it.
	/// </summary>
	private void DeathIn()
	{
		for (int i = 0; i < StageManager.I.enemyList.Count; i++)
		{
			EnemyBase enemy_ = StageManager.I.enemyList[i];

			if (enemy_.gameObject == gameObject)
			{
				// The loop breaks right after Remove, so modifying the list during the loop does
				// not skip entries.
				StageManager.I.enemyList.Remove(enemy_);
				break;
			}
		}

		for (int i = 0; i < StageManager.I.bossList.Count; i++)
		{
			EnemyBase enemy_ = StageManager.I.bossList[i];

			if (enemy_.gameObject == gameObject)
			{
				StageManager.I.bossList.Remove(enemy_);
				break;
			}
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Ignored when the enemy is dead or already stunned, so repeated stuns do not extend the
	/// duration.
	/// </summary>
	public void Stun()
	{
		if (isDeath)
		{
			return;
		}

		if (isStun)
		{
			return;
		}

		isStun = true;
		_stunTime = 0.0f;

		if (_stunEffect != null)
		{
			Destroy(_stunEffect);
		}

		// The effect is parented to the enemy, so it follows the enemy and is destroyed with it.
		_stunEffect = EffectManager.I.CreateEffect("StunEffect");
		_stunEffect.transform.parent = transform;
		_stunEffect.transform.position = transform.position + new Vector3(0.0f, GetComponent<BoxCollider2D>().size.y / 2.0f, 0.0f);
		_stunEffect.transform.localScale = Vector3.one;

		// Forcing WAIT cancels any pending move or attack state. A new state is rolled after the
		// stun ends and WAIT runs its 1 s.
		SetState(State.WAIT);
	}

	private void CreateHpGauge()
	{
		// The gauge is a sibling of the enemy, not a child, so Death must destroy it explicitly.
		GameObject gauge_ = Instantiate(hpGaugePrefab);
		gauge_.transform.parent = transform.parent;
		_hpGauge = gauge_.GetComponent<EnemyHPGauge>();
		_hpGauge.Init(this, level.value, (type == Type.BOSS) ? true : false);
	}

	/// <summary>
	/// Must be called after spawning. It computes the level-scaled stats, fills hp, and creates the
	/// HP gauge.
	/// </summary>
	public void SetValue(Type type_, int level_)
	{
		// The setting's entries are used in order as growth per level for hp, attack, defence,
		// speed, exp, score and gold.
		ProtectFloat[] mi_stats = Main.I.settingTable.list.dic["Monster Increase Stats"].value;
		monsterData = Main.I.monsterTable.list.dic[monsterId];

		type = type_;
		level.value = level_;

		maxHp.value = monsterData.hp.value;
		attack.value = monsterData.attack.value;
		defence.value = monsterData.defence.value;
		speed.value = monsterData.speed.value;
		exp.value = monsterData.exp.value;
		score.value = monsterData.score.value;
		// Gold is rolled once per enemy from the monster's min–max range, before level scaling.
		gold.value = Util.RandomMinMax(monsterData.goldMin.value, monsterData.goldMax.value);

		int d_level = level.value - 1;

		// For example, level 3 with a growth of 0.1 gives d_level 2, so maxHp 100 becomes 100 +
		// 100 × 0.2 = 120. The integer stats add 0.5 before truncating, which rounds them.
		if (level.value > 1)
		{
			maxHp.value += maxHp.value * (d_level * mi_stats[0].value);
			attack.value += attack.value * (d_level * mi_stats[1].value);
			defence.value += defence.value * (d_level * mi_stats[2].value);
			speed.value += speed.value * (d_level * mi_stats[3].value);
			exp.value += (int)((float)exp.value * (d_level * mi_stats[4].value) + 0.5f);
			score.value += (int)((float)score.value * (d_level * mi_stats[5].value) + 0.5f);
			gold.value += (int)((float)gold.value * (d_level * mi_stats[6].value) + 0.5f);
		}

		hp.value = maxHp.value;

		CreateHpGauge();
	}

	/// <summary>
	/// Rolls a weighted random state. The row is the personality and the columns are the four
	/// states in enum order.
	/// </summary>
	private void SetNextState()
	{
		// Each row sums to 100. For AGGRESSIVE (5, 20, 15, 60) and a roll of 30, the running sums
		// are 5, 25 and 40, so GUARD is picked. A BOSS never picks MOVE.
		float[,] next_state = new float[,]
		{
			{ 10.0f, 15.0f, 25.0f, 50.0f },
			{ 10.0f, 10.0f, 35.0f, 40.0f },
			{ 5.0f, 20.0f, 15.0f, 60.0f },
			{ 10.0f, 0.0f, 20.0f, 70.0f },
		};

		float rand = Util.GetPercent();
		float sum = 0.0f;

		for (int i = 0; i < 4; i++)
		{
			sum += next_state[(int)personality, i];

			// If the roll is not below 100, no state is picked. The state and timer then stay as
			// they were, and the roll repeats next frame.
			if (sum > rand)
			{
				SetState((State)i);
				break;
			}
		}
	}

	public void SetState(State state_)
	{
		state = state_;
		// Every state change restarts the state timer, so the new state gets its full duration.
		_stateTime = 0.0f;
	}

	protected void SetSkillStep(int skill_step)
	{
		// Also restarts _skillTime, which Skill relies on to begin timing the skill from zero.
		_skillStep = skill_step;
		_skillTime = 0.0f;
	}
}
