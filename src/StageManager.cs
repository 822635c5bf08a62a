/*
 * Runs one sub-stage of a side-scrolling level laid out in sections 1280 units wide. Start reads
 * the chosen sub-stage from the stage table and builds per-section state. It then preloads enemy
 * prefabs, scatters barrels and at most one thief, and places the exit portal. Each Update
 * advances the section spawn logic and the fallback spawner, while LateUpdate tracks how far right
 * the player has gone and which section they stand in. An enabled section holds the player between
 * lock positions until its enemies or bosses are gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour
{
	// 프리팹
	public GameObject portalPrefab;	// 포탈 프리팹
	public GameObject barrelPrefab;	// 아이템 상자(술통) 프리팹
	public GameObject thiefPrefab;	// 아이템 훔치는 도둑 프리팹

	// 서브 스테이지 테이블
	public SubStageTable subStageTable = new SubStageTable();

	// 섹션 정보 리스트
	public ListEx<int, SectionInfo> sectionInfoList = new ListEx<int, SectionInfo>();


	// 적 프리팹 리스트
	public ListEx<int, GameObject> enemyPrefabList = new ListEx<int, GameObject>();
	[HideInInspector]
	public List<EnemyBase> enemyList = new List<EnemyBase>();		// 일반 적 리스트
	[HideInInspector]
	public List<EnemyBase> bossList = new List<EnemyBase>();		// 보스 적 리스트

	// 멤버 변수
	public int subStageId { get; private set; }
	public float totalDistance { get; private set; }	// 전체 이동 거리
	public float currentDistance { get; private set; }	// 현재 이동 거리

	public int lastSection { get; private set; }		// 마지막 섹션
	public int currentSection { get; private set; }		// 플레이어가 현재 이동 중인 섹션

	public Vector3 lastPlayerPos { get; private set; }	// 플레이어의 마지막 포지션

	public float moveLockMinXPos { get; private set; }	// 플레이어 이동을 잠그기 위한 최소 X 포지션
	public float moveLockMaxXPos { get; private set; }	// 플레이어 이동을 잠그기 위한 최대 X 포지션

	public PortalObject portalObject { get; private set; }	// 포탈 오브젝트

	// section 타이머
	private float _sectionTime = 0.0f;
	// section 몬스터 생성 타이머
	private float _createDefaultMonsterTime = 0.0f;
	/// <summary>
	/// _sectionTime and both spawn timers are single fields shared by all sections. Update_Section
	/// resets the section pair whenever a section becomes enabled, and a section clear zeroes both
	/// spawn timers.
	/// </summary>
	private float _createSectionMonsterTime = 0.0f;

	// 인스턴스
	static private StageManager _instance = null;
	static public StageManager I
	{
		get
		{
			return GetInstance();
		}
	}
	/// <summary>
	/// Searches the scene for a GameObject named StageManager on every access and takes its
	/// component. A new object with the component is created only when none is found, and _instance
	/// is reassigned on each call.
	/// </summary>
	static private StageManager GetInstance()
	{
		var obj = GameObject.Find("StageManager");
		if (obj != null)
		{
			_instance = obj.GetComponent<StageManager>();
		}
		else
		{
			_instance = new GameObject("StageManager").AddComponent<StageManager>();
		}

		return _instance;
	}

	// Use this for initialization
	void Start ()
	{
		// Resolves the sub-stage id from the stage table using Main's selected stage and sub-stage
		// index; everything below reads the table loaded by Init.
		subStageId = Main.I.stageTable.list.dic[Main.I.playStageId].subStageDataList.list[Main.I.playSubStageIndex].id;

		subStageTable.Init(subStageId);

		// Takes the section of the last table row, e.g. a last row with section 5 gives
		// lastSection 7, sections 0 to 6, and a totalDistance of 7 × 1280 = 8960.
		var sectionData = subStageTable.list.list[subStageTable.list.list.Count - 1];

		lastSection = sectionData.section + 2;
		currentSection = 0;

		totalDistance = lastSection * 1280.0f;

		// Distance starts at the player's current x rather than zero, so it can be compared
		// directly with the section x positions used in Update_Section.
		currentDistance = GameManager.I.player.transform.position.x;
		lastPlayerPos = GameManager.I.player.transform.position;

		// Adds one SectionInfo per table row, in table order and keyed by section number;
		// Update_Section and CreateItemDropObject both iterate this list.
		for(int i = 0; i < subStageTable.list.list.Count; ++i)
		{
			SubStageTable.SectionData data = subStageTable.list.list[i];

			sectionInfoList.Add(data.section, new SectionInfo(data.section));
		}

		// Order matters here: prefabs must be loaded before any spawn looks them up, and item
		// drops and the portal need sectionInfoList and totalDistance set above.
		CreateEnemyPrefab();
		CreateItemDropObject();
		CreatePortal();

		// The full range 0 to totalDistance is the pair that IsMoveLock treats as unlocked.
		moveLockMinXPos = 0.0f;
		moveLockMaxXPos = totalDistance;

		// Section 0's row drives the fallback spawner. Starting the timer at the full interval
		// makes the first fallback spawn happen on the first eligible frame.
		_createDefaultMonsterTime = subStageTable.list.dic[0].createMonsterTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While paused, neither section spawning nor the fallback spawner runs, so their timers
		// stand still; LateUpdate has no pause check and keeps tracking the player.
		if(GameManager.I.isPause)
		{
			return;
		}

		Update_Section();
		Update_DefaultEnemy();
	}

	// Spawn 중인 Section을 체크해서 몬스터 생성
	private void Update_Section()
	{
		// The lock is reset every frame and re-applied only by an enabled section below, so it
		// lifts on the frame after that section clears.
		moveLockMinXPos = 0.0f;
		moveLockMaxXPos = totalDistance;

		for(int i = 0; i < sectionInfoList.list.Count; ++i)
		{
			// Section ID
			int sectionId = sectionInfoList.list[i].section;

			// Section 0 is skipped here; its row feeds only Update_DefaultEnemy.
			if(sectionId == 0)
			{
				continue;
			}

			if(sectionInfoList.dic.ContainsKey(sectionId) == false)
			{
				continue;
			}

			// Section Table : Section data
			SubStageTable.SectionData sectionData = subStageTable.list.dic[sectionId];
			// Section info
			SectionInfo sectionInfo = sectionInfoList.dic[sectionId];

			if(sectionData.sectionType == SubStageTable.SectionType.NONE)
			{
				continue;
			}

			if(sectionInfo.clear == true)
			{
				continue;
			}

			// A section becomes enabled once the player is inside it and past its midpoint, e.g.
			// section 3 spans x 3840 to 5120 and enables at currentDistance 4480.
			if(sectionInfo.enable == false)
			{
				// ID==0 (section_0)은 스폰 비활성화가 없이 전체 구간에서 추가된다.
				if(currentSection == sectionId)
				{
					// 플레이어가 Section의 중간 지점에 왔을 경우 해당 Section의 스폰을 활성화한다.
					if(currentDistance >= sectionId * 1280.0f + 1280.0f * 0.5f)
					{
						sectionInfo.enable = true;

						// Section, Monster Spawn 타이머를 리셋한다.
						_sectionTime = 0.0f;
						// Starting the spawn timer at the full interval makes the first section
						// spawn happen on the next frame.
						_createSectionMonsterTime = sectionData.createMonsterTime;
					}
				}
			}
			else
			{
				// While enabled, movement is locked from half a section before its start to its
				// end, e.g. section 3 gives 3200 to 5120.
				int sectionPosX = sectionInfo.section * 1280;

				// 화면 최소 x가 sectionPosX보다 작으면 이동 잠금 위치를 0로 한다.
				moveLockMinXPos = Mathf.Max(0, sectionPosX - 1280.0f * 0.5f);
				moveLockMaxXPos = sectionPosX + 1280.0f;

				// With 10 or more enemies alive, spawning pauses and so do the section timers,
				// because the increments below are skipped.
				if(enemyList.Count >= 10)
				{
					continue;
				}

				_sectionTime += Time.deltaTime;

				_createSectionMonsterTime += Time.deltaTime;

				if(sectionData.sectionType == SubStageTable.SectionType.NORMAL)	// NORMAL
				{
					// NORMAL: once sectionTime has elapsed no more enemies spawn, and the section
					// clears as soon as enemyList is empty.
					if(_sectionTime > sectionData.sectionTime)
					{
						if(enemyList.Count == 0)
						{
							sectionInfo.clear = true;
							sectionInfo.enable = false;

							_createDefaultMonsterTime = 0.0f;
							_createSectionMonsterTime = 0.0f;
						}
					}
					else
					{
						// Before that, enemies spawn on the interval, and subtracting it keeps
						// leftover time. If the field empties before the interval is up, one
						// spawns at once and the interval restarts from zero.
						if(_createSectionMonsterTime >= sectionData.createMonsterTime)
						{
							CreateSectionEnemy(sectionData, sectionId);

							_createSectionMonsterTime -= sectionData.createMonsterTime;
						}
						else if(enemyList.Count == 0)
						{
							CreateSectionEnemy(sectionData, sectionId);

							_createSectionMonsterTime = 0.0f;
						}
					}
				}
				else// BOSS, BOSS_ONLY
				{
					// BOSS and BOSS_ONLY: the bosses spawn once when sectionTime is reached. The
					// section then clears when bossList is empty, whatever regular enemies are
					// still in enemyList.
					if(sectionInfo.createBoss == true)
					{
						if(bossList.Count == 0)
						{
							sectionInfo.clear = true;
							sectionInfo.enable = false;

							_createDefaultMonsterTime = 0.0f;
							_createSectionMonsterTime = 0.0f;
						}
					}
					else
					{
						if(_sectionTime >= sectionData.sectionTime)
						{
							CreateBoss(sectionData.bossId, sectionData.bossLevel, sectionData.bossCount);

							sectionInfo.createBoss = true;

							// Only BOSS shows the warning sign and plays the boss sound; BOSS_ONLY
							// spawns without them.
							if(sectionData.sectionType == SubStageTable.SectionType.BOSS)
							{
								GameUIManager.I.warningSign.SetActive(true);
								SoundManager.I.PlaySound("FX_Boss");
							}
						}
					}

					// Regular section enemies keep spawning on the interval both before and after
					// the boss appears, until the section clears.
					if(_createSectionMonsterTime >= sectionData.createMonsterTime)
					{
						CreateSectionEnemy(sectionData, sectionId);

						_createSectionMonsterTime -= sectionData.createMonsterTime;
					}
				}
			}
		}
	}

	// Section 몬스터 생성
	private void CreateSectionEnemy(SubStageTable.SectionData section_data, int section_)
	{
		// Weighted pick: percents are summed in order, and the first entry whose running total
		// exceeds the roll spawns. For example, weights 30, 50, 20 with a roll of 65 give totals
		// 30 then 80, choosing the second. If the totals never exceed the roll, nothing spawns.
		float percent = Util.GetPercent();
		float total = 0.0f;

		for(int i = 0; i < section_data.emenyData.Length; ++i)
		{
			SubStageTable.EnemyData enemyData = section_data.emenyData[i];

			total += enemyData.percent;

			if(total > percent)
			{
				CreateEnemy(enemyData, section_);

				break;
			}
		}
	}

	// 보정 주기별로 몬스터 생성, 적이 0일 때만 생성
	private void Update_DefaultEnemy()
	{
		// Fallback spawner: it runs only when no enemy is alive and the player is outside the
		// first and last sections, spawning from section 0's row at its interval.
		if(enemyList.Count > 0)
		{
			return;
		}

		// section_0은 첫 구간이다. (currentSection == 0)
		// 마지막 섹션은 lastSection - 1 이다. (currentSection == lastSection - 1)
		if(currentSection == 0 || currentSection == lastSection - 1)
		{
			return;
		}

		SubStageTable.SectionData data = subStageTable.list.dic[0];

		// The timer only runs while the field is empty; subtracting the interval keeps leftover
		// time toward the next spawn.
		_createDefaultMonsterTime += Time.deltaTime;

		if(_createDefaultMonsterTime >= data.createMonsterTime)
		{
			float percent = Util.GetPercent();
			float total = 0.0f;

			for(int i = 0; i < data.emenyData.Length; ++i)
			{
				SubStageTable.EnemyData data_ = data.emenyData[i];

				total += data_.percent;

				if(total > percent)
				{
					// Section 0 is passed, so these enemies take section 0's level.
					CreateEnemy(data_, 0);

					break;
				}
			}

			_createDefaultMonsterTime -= data.createMonsterTime;
		}
	}

	/// <summary>
	/// Counts only rightward progress beyond the furthest x seen, so walking back and returning
	/// adds nothing. currentSection is the integer part of x divided by 1280, e.g. x 4500.7 gives
	/// section 3.
	/// </summary>
	void LateUpdate()
	{
		// 플레이어 이동 거리 갱신
		if(GameManager.I.player.transform.position.x > lastPlayerPos.x)
		{
			float d = GameManager.I.player.transform.position.x - lastPlayerPos.x;

			lastPlayerPos = GameManager.I.player.transform.position;

			currentDistance += d;
		}

		// 플레이어 현재 위치로 섹션 번호 갱신
		currentSection = (int)GameManager.I.player.transform.position.x / 1280;
	}

	// 이동 잠금 여부 확인
	public bool IsMoveLock()
	{
		// Reports unlocked exactly when both bounds equal the defaults set in Start and restored
		// each frame at the top of Update_Section.
		if(moveLockMinXPos == 0.0f && moveLockMaxXPos == totalDistance)
		{
			return false;
		}

		return true;
	}

	// 적 프리팹 생성
	private void CreateEnemyPrefab()
	{
		// Loads each distinct boss id and enemy id from Resources path Prefabs/Enemy/Enemy_ plus
		// the id, once each. The prefab is cached in enemyPrefabList so CreateEnemy and CreateBoss
		// can instantiate by id.
		for(int i = 0; i < subStageTable.list.list.Count; ++i)
		{
			SubStageTable.SectionData section_data = subStageTable.list.list[i];

			if(enemyPrefabList.dic.ContainsKey(section_data.bossId) == false)
			{
				GameObject prefab = (GameObject)Resources.Load("Prefabs/Enemy/Enemy_" + section_data.bossId);
				enemyPrefabList.Add(section_data.bossId, prefab);
			}

			for(int j = 0; j < section_data.emenyData.Length; ++j)
			{
				SubStageTable.EnemyData enemy_data = section_data.emenyData[j];

				if(enemyPrefabList.dic.ContainsKey(enemy_data.id) == false)
				{
					GameObject prefab = (GameObject)Resources.Load("Prefabs/Enemy/Enemy_" + enemy_data.id);
					enemyPrefabList.Add(enemy_data.id, prefab);
				}
			}
		}
	}

	// 적 생성
	private void CreateEnemy(SubStageTable.EnemyData enemy_data, int section_)
	{
		// The section's level is applied to every enemy spawned here, and the count is rolled from
		// the entry's min and max.
		SubStageTable.SectionData section_data = subStageTable.list.dic[section_];

		// 최소, 최대 값 사이의 랜덤 값
		int count = Util.RandomMinMax(enemy_data.min, enemy_data.max);

		for(int i = 0; i < count; ++i)
		{
			GameObject enemyObj = Instantiate<GameObject>(enemyPrefabList.dic[enemy_data.id]);
			enemyObj.transform.parent = GameManager.I.player.transform.parent;

			Collider2D collider = enemyObj.GetComponent<Collider2D>();
			PhysicsObject physicsObject = enemyObj.GetComponent<PhysicsObject>();

			// Layer 0에 적 추가
			physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-25, 25);

			Vector3 pos;
            float range;

            // While the player is locked in a section, enemies appear on the left when the roll is
            // below 50 instead of 30; otherwise they appear on the right.
            if (IsMoveLock() == true)
            {
                range = 50.0f;
            }
            else
            {
                range = 30.0f;
            }

            // 현재 화면 좌측/우측에 몬스터 생성
            if(Util.GetPercent() < range)
			{
				// 640 units from the camera's x, plus a further 200 to 600.
				pos.x = Camera.main.transform.position.x - 640.0f - Util.RandomMinMax(200, 600);
			}
			else
			{
				pos.x = Camera.main.transform.position.x + 640.0f + Util.RandomMinMax(200, 600);
			}

			// y puts the collider's bottom on its own ground line, up to 25 units off the
			// player's; z is that offset times 10, giving each row its own depth.
			pos.y = physicsObject.groundYPos + collider.bounds.extents.y;
			pos.z = (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f;

			enemyObj.transform.position = pos;
			enemyObj.transform.localScale = Vector3.one;

			EnemyBase enemyBase = enemyObj.GetComponent<EnemyBase>();
			enemyBase.SetValue(EnemyBase.Type.NORMAL, section_data.level);

			enemyList.Add(enemyBase);
		}
	}

	// 보스 생성
	private void CreateBoss(int boss_id, int boss_level, int boss_count)
	{
		CreateBoss(enemyPrefabList.dic[boss_id], boss_level, boss_count);
	}

	/// <summary>
	/// Bosses spawn 50/50 on either side at a shorter extra distance of 200 to 400 and ignore blows
	/// during attacks. They are tracked in both enemyList and bossList, so they count toward the
	/// 10-enemy cap and keep the fallback spawner idle.
	/// </summary>
	public void CreateBoss(GameObject bossPrefab, int boss_level, int boss_count)
	{
		for(int i = 0; i < boss_count; ++i)
		{
			GameObject enemyObj = Instantiate<GameObject>(bossPrefab);
			enemyObj.transform.parent = GameManager.I.player.transform.parent;

			Collider2D collider = enemyObj.GetComponent<Collider2D>();
			PhysicsObject physicsObject = enemyObj.GetComponent<PhysicsObject>();

			// Layer 0에 적 추가
			physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-25, 25);

			Vector3 pos;

			// 현재 화면 좌측/우측 50% 확률로 몬스터 생성
			if(UnityEngine.Random.Range(0, 100) < 50)
			{
				pos.x = Camera.main.transform.position.x - 640.0f - Util.RandomMinMax(200, 400);
			}
			else
			{
				pos.x = Camera.main.transform.position.x + 640.0f + Util.RandomMinMax(200, 400);
			}

			pos.y = physicsObject.groundYPos + collider.bounds.extents.y;
			pos.z = (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f;

			enemyObj.transform.position = pos;
			enemyObj.transform.localScale = Vector3.one;

			EnemyBase enemyBase = enemyObj.GetComponent<EnemyBase>();
			enemyBase.SetValue(EnemyBase.Type.BOSS, boss_level);
			enemyBase.ignoreBlowDuringAttack = true;

			enemyList.Add(enemyBase);
			bossList.Add(enemyBase);
		}
	}

	// 아이템 드랍 오브젝트 생성
	private void CreateItemDropObject()
	{
		// Places itemBoxCount drops per section. Section 0's boxes spread over everything between
		// the first and last sections; other sections' boxes fall inside their own 1280-unit span.
		float minX = 0.0f;
		float maxX = 0.0f;

		// Half the time one thief is placed. It replaces the first box in a non-zero section whose
		// list index i is at most the random pos, and only barrels follow.
		bool thiefFlag = Util.GetPercent() < 50.0f ? true : false;

		int pos = Util.RandomMinMax(1, sectionInfoList.list.Count - 1);//section_0을 제외한다.

		// 스테이지의 그룹마다 추가
		for(int i = 0; i < sectionInfoList.list.Count; ++i)
		{
			// 맵 그룹
			int section = sectionInfoList.list[i].section;

			SubStageTable.SectionData section_data = subStageTable.list.dic[section];

			// 맵 그룹 당 개수만큼 아이템 드랍 오브젝트를 추가
			for(int j = 0; j < section_data.itemBoxCount; ++j)
			{
				if(section == 0)
				{
					// e.g. with totalDistance 8960, section 0 boxes land between 1280 and 7680.
					minX = 1280.0f;							// section_0 오른쪽
					maxX = totalDistance - 1280.0f;	// section_last 왼쪽
				}
				else
				{
					minX = section * 1280;
					maxX = minX + 1280.0f;
				}

				float posX = Util.RandomMinMax(minX, maxX);

				if(section != 0 && thiefFlag == true && pos >= i)
				{
					CreateThief(posX, section);
					thiefFlag = false;
				}
				else
				{
					CreateBarrel(posX, section);
				}
			}
		}
	}

	// 아이템 상자 생성
	private void CreateBarrel(float pos_x, int section_)
	{
		SubStageTable.SectionData section_data = subStageTable.list.dic[section_];

		// Created at the player's position, then moved to pos_x on its own ground line; the
		// section's level goes to ItemDropObject.
		GameObject barrelObj = (GameObject)Instantiate(barrelPrefab, GameManager.I.player.transform.position, Quaternion.identity);

		barrelObj.transform.parent = GameManager.I.player.transform.parent;

		Collider2D collider = barrelObj.GetComponent<Collider2D>();
		PhysicsObject physicsObject = barrelObj.GetComponent<PhysicsObject>();

		// Layer 0에 아이템 추가
		physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-25, 25);

		Vector3 pos = barrelObj.transform.position;
		pos.x = pos_x;
		pos.y = physicsObject.groundYPos + collider.bounds.extents.y;
		pos.z = (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f;

		barrelObj.transform.position = pos;

		ItemDropObject itemDropObject = barrelObj.GetComponent<ItemDropObject>();
		itemDropObject.SetLevel(section_data.level);
	}

	// 도둑 생성
	private void CreateThief(float pos_x, int section_)
	{
		// Same placement as CreateBarrel, with the section's level going to ThiefObject.SetLevel.
		SubStageTable.SectionData section_data = subStageTable.list.dic[section_];

		GameObject thiefObj = (GameObject)Instantiate(thiefPrefab, GameManager.I.player.transform.position, Quaternion.identity);

		thiefObj.transform.parent = GameManager.I.player.transform.parent;

		Collider2D collider = thiefObj.GetComponent<Collider2D>();
		PhysicsObject physicsObject = thiefObj.GetComponent<PhysicsObject>();

		// Layer 0에 아이템 추가
		physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-25, 25);

		Vector3 pos = thiefObj.transform.position;
		pos.x = pos_x;
		pos.y = physicsObject.groundYPos + collider.bounds.extents.y;
		pos.z = (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f;

		thiefObj.transform.position = pos;

		ThiefObject thiefObject = thiefObj.GetComponent<ThiefObject>();
		thiefObject.SetLevel(section_data.level);
	}

	// 포탈 생성
	private void CreatePortal()
	{
		// The portal stands 300 units before the stage's end, on the player's ground line and one
		// unit behind the player in z. It gets the next sub-stage id, or 0 when this is the
		// stage's last sub-stage.
		GameObject portalObj = (GameObject)Instantiate(portalPrefab, GameManager.I.player.transform.position, Quaternion.identity);

		portalObj.transform.parent = GameManager.I.player.transform.parent;

		Vector3 pos = portalObj.transform.position;
		pos.x = totalDistance - 300.0f;
		pos.y = GameManager.I.player.physicsObject.groundYPos;
		pos.z = GameManager.I.player.transform.position.z + 1.0f;

		portalObj.transform.position = pos;

		StageTable.StageData stage_data = Main.I.stageTable.list.dic[Main.I.playStageId];

		portalObject = portalObj.GetComponent<PortalObject>();

		if((Main.I.playSubStageIndex + 1) >= stage_data.subStageDataList.list.Count)
		{
			// 다음 스테이지 없음을 뜻함, StageTable.SubStageTable.SubStageGroupData의 id=None으로 설정함
			portalObject.subStageId = 0;
		}
		else
		{
			portalObject.subStageId = stage_data.subStageDataList.list[Main.I.playSubStageIndex + 1].id;
		}
	}

	/// <summary>
	/// Runtime flags for one section: enable is set when the player passes its midpoint, clear
	/// stops any further processing of it, and createBoss marks that its bosses were spawned.
	/// </summary>
	public class SectionInfo
	{
		public SectionInfo(int section_)
		{
			section = section_;
			enable = false;
			clear = false;
			createBoss = false;
		}

		public int section { get; internal set; }
		public bool enable { get; internal set; }			// 발생이 활성화 여부
		public bool clear { get; internal set; }			// 클리어 여부
		public bool createBoss { get; internal set; }	// Boss 생성 여부
	}
}
