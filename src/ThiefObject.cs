/*
 * A wandering thief that hands out gold when hit. It sleeps until the camera comes within 840
 * units, then moves for 2 seconds at a time, with a 30 percent chance of a 1-second wait after
 * each move. It turns around on a random timer or when it strays 440 units from the camera. After
 * activityTime of awake time it switches to RUN, keeps its direction and destroys itself once 840
 * units from the camera. Update drives state and timers, and FixedUpdate applies the movement.
 */
using UnityEngine;

public class ThiefObject : MonoBehaviour
{
	public int minGold;
	public int maxGold;
	public float activityTime;
	public float speed;

	protected float _stateTime;
	private float _currentActivityTime;

	private float _dirTime;
	private float _currentDirTime;

	/// <summary>
	/// Hit count and the hit on which the single jewel drops, the latter rolled between 5 and 10 in
	/// Start.
	/// </summary>
	private ProtectInt _hitCount = new ProtectInt();
	private ProtectInt _jewelryCount = new ProtectInt();


	public int level { get; private set; }
	public Animator animator { get; protected set; }// Animator 컴포넌트
	public PhysicsObject physicsObject { get; protected set; }// Physics 컴포넌트
	public State state { get; protected set; }	// 상태
	public Vector3 direction { get; protected set; }	// 이동 방향

	public enum State
	{
		SLEEP,
		WAIT,
		MOVE,
		RUN,
	}

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
		physicsObject = GetComponent<PhysicsObject>();

		direction = new Vector3(-1.0f, 0.0f, 0.0f);

		_hitCount.value = 0;
		_jewelryCount.value = Util.RandomMinMax(5, 10);

		SetDirectionTime();
		SetState(State.SLEEP);
	}

	// Update is called once per frame
	void Update ()
	{
		if(GameManager.I.isPause)
		{
			return;
		}

		Update_State();
		Update_Activity();
		Update_Direction();
	}

	// 상태 체크
	private void Update_State()
	{
		// SetState zeroes _stateTime, so WAIT and MOVE durations count from the latest state
		// change; a MOVE that follows a MOVE restarts its 2 seconds.
		_stateTime += Time.deltaTime;

		switch(state)
		{
		case State.SLEEP:
			if(Mathf.Abs(Camera.main.transform.position.x - transform.position.x) < 840.0f)
			{
				SetState(State.MOVE);
			}
			break;
		case State.WAIT:
			if(_stateTime >= 1.0f)
			{
				SetState(State.MOVE);
			}
			break;
		case State.MOVE:
			if(_stateTime >= 2.0f)
			{
				SetNextState();
			}
			break;
		case State.RUN:
			if(Mathf.Abs(Camera.main.transform.position.x - transform.position.x) >= 840.0f)
			{
				Destroy(gameObject);
			}
			break;
		}
	}

	private void Update_Activity()
	{
		if(state == State.SLEEP)
		{
			return;
		}

		if(state == State.RUN)
		{
			return;
		}

		// Activity time accumulates during both MOVE and WAIT and is not reset anywhere here, so
		// RUN begins activityTime seconds after waking.
		_currentActivityTime += Time.deltaTime;

		if(_currentActivityTime >= activityTime)
		{
			SetState(State.RUN);
		}
	}

	// 방향 체크
	private void Update_Direction()
	{
		if(state == State.SLEEP)
		{
			return;
		}

		if(state == State.RUN)
		{
			return;
		}

		// Turns around when the random timer expires, or earlier when heading away from the camera
		// beyond 440 units; both cases restart the timer.
		_currentDirTime += Time.deltaTime;

		if(_currentDirTime >= _dirTime)
		{
			direction = new Vector3(-direction.x, direction.y, direction.z);

			SetDirectionTime();
		}
		else
		{
			if(direction.x > 0.0f)
			{
				// 카메라 기준 오른쪽
				if(transform.position.x - Camera.main.transform.position.x > 440.0f)
				{
					direction = new Vector3(-direction.x, direction.y, direction.z);
					SetDirectionTime();
				}
			}
			else if(direction.x < 0.0f)
			{
				// 카메라 기준 왼쪽
				if(Camera.main.transform.position.x - transform.position.x > 440.0f)
				{
					direction = new Vector3(-direction.x, direction.y, direction.z);
					SetDirectionTime();
				}
			}
		}
	}

	void FixedUpdate()
	{
		if(GameManager.I.isPause)
		{
			return;
		}

		FixedUpdate_Move();
	}

	private void FixedUpdate_Move()
	{
		if(state == State.SLEEP)
		{
			return;
		}

		if(state == State.WAIT)
		{
			return;
		}

		// Moves speed units per fixed step, so speed is per physics tick rather than per second.
		// RUN also moves, because only SLEEP and WAIT are skipped.
		float speedX = speed;
		float moveX = direction.x * speedX;

		Vector3 pos = transform.position;
		pos.x += moveX;
		transform.position = pos;

		// The sign of scale.x follows the travel direction; a zero direction keeps the current
		// facing.
		Vector3 scale = transform.localScale;
		if(direction.x > 0.0f)
		{
			scale.x = Mathf.Abs(scale.x);
		}
		else if(direction.x < 0.0f)
		{
			scale.x = -Mathf.Abs(scale.x);
		}

		transform.localScale = scale;
	}

	// COLLISION EVENT
	void OnTriggerEnter2D(Collider2D collider_)
	{
		if(collider_.gameObject.tag == "PlayerAttack")
		{
			// Ignoring this attack collider stops one attack from paying out again.
			BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
			Physics2D.IgnoreCollision(boxCollider, collider_);

			ProtectFloat[] value = Main.I.settingTable.list.dic["Item Drop Object Stats"].value;

			// Gold starts as a roll, is scaled by level, then gets two artifact bonuses; adding
			// 0.5 before the int cast rounds halves up. E.g. a roll of 100 at level 3 with stat
			// 0.1 gives 120, GOLD_UP 0.5 adds 60 and GOLD_DOUBLE_P 2.0 adds 120, for 300.
			int hitValue = Util.RandomMinMax(minGold, maxGold);
			float posX = transform.position.x;
			float posY = transform.position.y + boxCollider.size.y * 0.5f;

			hitValue += (int)((hitValue * (level - 1)) * value[0].value + 0.5f);

			int addGold = (int)(hitValue * GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_UP) + 0.5f);
			int multiplyGold = (int)(hitValue * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_DOUBLE_P) - 1.0f));

			hitValue += addGold + multiplyGold; 

			ObjectManager.I.CreateGold(posX, posY, hitValue);

			_hitCount.value++;

			// Equality rather than >= makes the jewel drop exactly once, on that one hit.
			if(_hitCount.value == _jewelryCount.value)
			{
				GameObject tempObj = ObjectManager.I.CreateObject("Jewelry");
				tempObj.transform.parent = transform.parent;

				PhysicsObject tempPhysicsObject = tempObj.GetComponent<PhysicsObject>();

				// The jewel's ground line is 5 below to 9 above the player's, and its z is derived
				// from that offset like other dropped objects.
				tempPhysicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-5, 10);

				Vector3 dir = new Vector3(UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1, UnityEngine.Random.Range(15, 30) * 0.1f, 0.0f);
				tempPhysicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10, 20));

				tempObj.transform.position = new Vector3(transform.position.x, transform.position.y + boxCollider.size.y * 0.5f, (tempPhysicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f);
			}

			animator.SetTrigger("isBlow");

			SoundManager.I.PlaySound("FX_Thief");
		}
	}

	// 방향 변경 시간 설정
	private void SetDirectionTime()
	{
		// Between 5 and 30 tenths, roughly 0.5 to 3 seconds.
		_dirTime = Util.RandomMinMax(5, 30) * 0.1f;
		_currentDirTime = 0.0f;
	}

	// 레벨 설정
	public void SetLevel(int level_)
	{
		level = level_;
	}

	// 다음 상태 설정
	private void SetNextState()
	{
		// When a MOVE ends: a 30 percent chance of a 1-second WAIT, otherwise another 2-second
		// MOVE.
		if(Util.GetPercent() < 30.0f)	// 30%
		{
			SetState(State.WAIT);
		}
		else
		{
			SetState(State.MOVE);
		}
	}

	// 상태 설정
	public void SetState(State state_)
	{
		state = state_;

		_stateTime = 0.0f;

		// Only the walking flag follows state, so RUN plays the same isMove animation as MOVE.
		if(state == State.SLEEP || state == State.WAIT)
		{
			animator.SetBool("isMove", false);
		}
		else
		{
			animator.SetBool("isMove", true);
		}
	}
}
