/*
 * Checks the rules behind the stage jobs directly, below the level of user gestures: private
 * methods are reached by reflection, and trigger handlers by SendMessage with hand-built attack
 * colliders. Randomness is steered by seeding the engine and replaying the same seed in a
 * System.Random twin. The expected values rest on the engine drawing the same sequence as
 * System.Random for the same seed, in the order each helper replays. The StageJobTests helpers are
 * imported statically, so each test starts from Enter's stage 1-1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static StageJobTests;

/// <summary>
/// The rules the stage jobs rest on: damage both ways, sections, the enemy state table, the gold split,
/// level up, the stage console and kill rewards. Rolls are steered by seeding the engine's generator.
/// </summary>
public class StageRuleTests : GameTest
{
	/// <summary>
	/// These flags reach private instance methods such as CreateSectionEnemy and SetNextState.
	/// </summary>
	const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>
	/// Seeds the engine and returns a twin generator that draws what the engine will draw.
	/// </summary>
	static System.Random Twin(int seed)
	{
		// Both generators start from the same seed, so the draws the twin makes predict the
		// engine's next draws.
		UnityHost.Seed(seed);
		return new System.Random(seed);
	}

	/// <summary>
	/// A seed whose first percent roll (Util.GetPercent) is the given one.
	/// </summary>
	static int SeedFor(int roll)
	{
		// The search counts up from seed 0, so it returns the smallest matching seed. It only ends
		// for a roll from 0 to 99, the range of Next(0, 100).
		int seed = 0;
		while(new System.Random(seed).Next(0, 100) != roll)
			seed++;
		return seed;
	}

	/// <summary>
	/// An attack collider as the game's attack objects carry, kept out of the scene: only the call given it lands.
	/// </summary>
	static Collider2D Strike(string tag, float attack, float critical, int division = 1)
	{
		// The tag decides which side takes the blow, PlayerAttack for enemies and EnemyAttack for
		// the player.
		GameObject go = UnityHost.NewPrefab("strike");
		go.tag = tag;
		AttackInfo info = go.AddComponent<AttackInfo>();
		info.attackType = AttackInfo.AttakType.SKILL;
		info.attack = attack;
		info.critical = critical;
		info.attackDivision = division;
		return go.AddComponent<BoxCollider2D>();
	}

	/// <summary>
	/// The hit for a seed: max(1, (atk - def / 2) / 2) within 10 %, divided, doubled when critical.
	/// </summary>
	static float Hit(int seed, float attack, float defence, float critical, int division)
	{
		System.Random r = new System.Random(seed);
		// For example, attack 45 and defence 10 give (45 - 5) / 2 = 20. Attack 1 gives -2, which
		// is floored to 1.
		float d = Mathf.Max(1f, (attack - defence / 2f) / 2f);
		float range = d / 10f;
		// With d = 20 the spread is 2, so the damage lies in [18, 22), and dividing by 3 brings it
		// to 6 to 7.3.
		float damage = (d + (-range + 2f * range * (float)r.NextDouble())) / division;
		// The knockback draw is consumed here only to keep the critical roll in the engine's
		// order.
		r.NextDouble();                                          // knockback
		// A critical of 0 never doubles and 100 always does.
		return r.Next(0, 100) < critical ? damage * 2f : damage;
	}

	/// <summary>
	/// An enemy of that id and level, spawned by the stage beside the screen.
	/// </summary>
	static EnemyBase Spawn(int id, int level)
	{
		// CreateBoss appends to bossList, so the last entry is the new enemy, even for ids that
		// are not bosses.
		S.CreateBoss((GameObject)Resources.Load("Prefabs/Enemy/Enemy_" + id), level, 1);
		return S.bossList[S.bossList.Count - 1];
	}

	/// <summary>
	/// The counts of the gold coins an action drops, smallest first.
	/// </summary>
	static int[] Coins(Action drop)
	{
		// Drops that already exist are excluded, and the rest are sorted ascending to match Split.
		HashSet<DropItemObject> old = new HashSet<DropItemObject>(GameManager.I.objectParent.GetComponentsInChildren<DropItemObject>());
		drop();
		return GameManager.I.objectParent.GetComponentsInChildren<DropItemObject>()
			.Where(d => !old.Contains(d) && d.itemType == ItemType.GOLD).Select(d => d.count.value).OrderBy(c => c).ToArray();
	}

	static int[] Split(int hundreds, int tens, int ones)
	{
		// For example, Split(3, 4, 7) gives seven 1s, four 10s and three 100s, ascending, which
		// sum to 347.
		return Enumerable.Repeat(1, ones).Concat(Enumerable.Repeat(10, tens)).Concat(Enumerable.Repeat(100, hundreds)).ToArray();
	}

	[Fact]
	public void PlayerHitsOnEnemiesFollowTheFormula()
	{
		Enter();
		EnemyBase boss = Spawn(30101, 1);                        // DEF 10, 400 HP
		foreach((float attack, float critical, int division) in new[] { (45f, 0f, 1), (45f, 0f, 3), (45f, 100f, 1), (1f, 0f, 1) })
		{
			float hp = boss.hp.value;
			// Each strike is reseeded with 7, so every hit matches Hit(7, ...) to three decimal
			// places.
			Twin(7);
			boss.SendMessage("OnTriggerEnter2D", Strike("PlayerAttack", attack, critical, division));
			Assert.Equal(Hit(7, attack, 10f, critical, division), hp - boss.hp.value, 3);
		}
		Assert.Contains("FX_Hit03", Played);
		// The combo count rises once for each of the four strikes.
		Assert.Equal(4, GameManager.I.combo);

		UICommandDlg.slayer = true;
		boss.SendMessage("OnTriggerEnter2D", Strike("PlayerAttack", 1f, 0f));
		// With slayer on, even an attack of 1 takes all of the boss's HP.
		Assert.Equal(0f, boss.hp.value);
		Assert.True(boss.isDeath);
	}

	[Fact]
	public void EnemyHitsOnThePlayerFollowTheFormulaInvincibilityAndShield()
	{
		Enter();
		foreach((float attack, float critical, int division) in new[] { (60f, 0f, 1), (60f, 100f, 2), (1f, 0f, 1) })
		{
			float hp = P.hp.value;
			Twin(3);
			P.SendMessage("OnTriggerEnter2D", Strike("EnemyAttack", attack, critical, division));
			Assert.Equal(Hit(3, attack, 22f, critical, division), hp - P.hp.value, 3);
			// Waiting 0.5 s lets the blow end, so the next strike is not absorbed by it.
			Ok("wait 0.5");                                      // the blow ends
		}
		float before = P.hp.value;
		UICommandDlg.invincibility = true;
		P.SendMessage("OnTriggerEnter2D", Strike("EnemyAttack", 60f, 0f));
		// With the invincibility flag set, the hit changes nothing.
		Assert.Equal(before, P.hp.value);
		UICommandDlg.invincibility = false;
		Ok("wait 0.5");

		// The 50 % chance is tested at its edge: a roll of 49 falls inside it and a roll of 50
		// just outside.
		Hero.equipArtifactDataArray[0].artifactId = 40003;       // INVINCIBILE_P: 2 s at 50 %
		UnityHost.Seed(SeedFor(49));
		P.SendMessage("OnTriggerEnter2D", Strike("EnemyAttack", 60f, 0f));
		Assert.True(P.isInvincibile);
		Assert.True(P.shieldEffect.activeSelf);
		float shielded = P.hp.value;
		Assert.True(shielded < before);                          // the hit that grants it lands
		Ok("wait 0.5");
		P.SendMessage("OnTriggerEnter2D", Strike("EnemyAttack", 60f, 0f));
		// A hit during the shield leaves the HP unchanged.
		Assert.Equal(shielded, P.hp.value);
		// 0.5 s plus 1.6 s is past the 2 s shield, so it has expired.
		Ok("wait 1.6");
		Assert.False(P.isInvincibile);
		UnityHost.Seed(SeedFor(50));
		P.SendMessage("OnTriggerEnter2D", Strike("EnemyAttack", 60f, 0f));
		Assert.True(P.hp.value < shielded);
		Assert.False(P.isInvincibile);
	}

	[Fact]
	public void SectionEnemiesComeByWeightedPickInTheirCountBesideTheScreen()
	{
		Enter();
		SubStageTable.SectionData section = S.subStageTable.list.dic[1];   // 30001 x1-2 at 70 %, 30002 x1 at 30 %
		MethodInfo create = typeof(StageManager).GetMethod("CreateSectionEnemy", Private);
		HashSet<int> ids = new HashSet<int>(), counts = new HashSet<int>();
		HashSet<bool> sides = new HashSet<bool>();
		foreach(int roll in new[] { 0, 40, 69, 70, 99, 20, 50, 85 })
		{
			System.Random r = Twin(SeedFor(roll));
			// The twin replays the draws in the game's order, kind first: a roll below 70 gives
			// 30001, so roll 69 gives 30001 and roll 70 gives 30002.
			int id = r.Next(0, 100) < 70 ? 30001 : 30002;
			// Next's upper bound is exclusive, so 30001 comes 1 or 2 at a time and 30002 always 1
			// at a time.
			int count = r.Next(1, id == 30001 ? 3 : 2);
			r.Next(-25, 25);                                     // ground line
			bool left = r.Next(0, 100) < 30;
			// The enemies appear 200 to 600 units beyond the screen's 640 half-width, on the left
			// when the side roll is below 30.
			float x = Camera.main.transform.position.x + (left ? -1 : 1) * (640 + r.Next(200, 601));
			int before = S.enemyList.Count;
			create.Invoke(S, new object[] { section, 1 });
			List<EnemyBase> added = S.enemyList.Skip(before).ToList();
			Assert.Equal(count, added.Count);
			Assert.All(added, e => Assert.Equal(id, e.monsterId));
			Assert.Equal(x, added[0].transform.position.x, 2);
			ids.Add(id);
			counts.Add(count);
			sides.Add(left);
		}
		// The rolls were picked so that each set sees both of its values.
		Assert.Equal(new[] { 2, 2, 2 }, new[] { ids.Count, counts.Count, sides.Count });   // both kinds, both counts, both sides
	}

	[Fact]
	public void NormalSectionLocksTheScreenUntilItsTimeIsUpAndNoEnemyIsLeft()
	{
		Enter();
		UICommandDlg.invincibility = true;
		P.transform.position = new Vector3(1930f, 250f, 0f);   // past the middle of section 1 (NORMAL, 10 s)
		Ok("wait 0.1");
		Assert.True(S.IsMoveLock());
		Assert.Equal(640f, S.moveLockMinXPos);
		Assert.Equal(2560f, S.moveLockMaxXPos);
		// The knockback of 200 would throw the player well past the lock's maximum.
		P.Damage(0f, 200f, new Vector3(1f, 0f, 0f), 0, false);   // a knockback far past the lock
		Ok("wait 0.5");
		// The lock clamps the knocked-back player inside 640 to 2560.
		Assert.InRange(P.transform.position.x, 640f, 2560f);
		Ok("wait 10");
		Assert.NotEmpty(S.enemyList);
		Assert.False(S.sectionInfoList.dic[1].clear);           // time is up, enemies are not
		// The loop runs over a copy, so it does not depend on whether Death changes enemyList.
		foreach(EnemyBase e in S.enemyList.ToList())
			e.Death();
		// After the last enemy dies, the section counts as cleared within 0.6 s and releases the
		// lock.
		Ok("wait 0.6");
		Assert.True(S.sectionInfoList.dic[1].clear);
		Assert.False(S.IsMoveLock());
	}

	[Fact]
	public void BossSectionWarnsBringsItsBossAfterItsTimeAndClearsWhenItDies()
	{
		Enter();
		// Setting the index to 1 before the restart plays the second sub stage.
		Main.I.playSubStageIndex = 1;
		Ok("click GameUIManager.OnPauseBtnClick", "click gamePauseDlg.OnRestartBtnClick", "wait 1");
		P.transform.position = new Vector3(3210f, 250f, 0f);   // past the middle of 102's section 2 (BOSS, 3 s)
		// After 2.5 s the section is locked but its 3 s have not yet passed, so no boss has come.
		Ok("wait 2.5");
		Assert.True(S.IsMoveLock());
		Assert.Empty(S.bossList);
		Ok("wait 1");
		EnemyBase boss = Assert.Single(S.bossList);
		Assert.Equal(30101, boss.monsterId);
		Assert.True(GameUIManager.I.warningSign.gameObject.activeSelf);
		Assert.Contains("FX_Boss", Played);
		boss.Death();
		Ok("wait 0.6");
		Assert.True(S.sectionInfoList.dic[2].clear);
		Assert.False(S.IsMoveLock());
		Assert.NotEmpty(S.enemyList);                            // its other enemies do not matter
	}

	[Fact]
	public void DefaultEnemiesComeOnlyBetweenTheFirstAndTheLastSection()
	{
		Enter();
		Ok("wait 4");
		// No enemy spawns in section 0, even after 4 s.
		Assert.Empty(S.enemyList);                               // section 0
		P.transform.position = new Vector3(1300f, 250f, 0f);   // section 1 before its middle
		Ok("wait 0.1");
		EnemyBase enemy = Assert.Single(S.enemyList);
		Assert.Equal(30001, enemy.monsterId);
		Assert.False(S.IsMoveLock());
		// Sections are 1280 units wide, so this puts the player 100 units into section lastSection
		// - 1.
		P.transform.position = new Vector3((S.lastSection - 1) * 1280f + 100f, 250f, 0f);   // the last section
		enemy.Death();
		Ok("wait 4");
		Assert.Empty(S.enemyList);
	}

	[Fact]
	public void WitchmanDebuffsAsSetAndTheGolemChargesItsWholeDistance()
	{
		Enter();
		EnemyWitchman witch = (EnemyWitchman)Spawn(30003, 1);
		Debuff debuff = P.GetComponent<Debuff>();
		witch.debuffType = DebuffType.NONE;
		witch.EnchantDebuff();
		// NONE applies no debuff, while POISON applies its debuff to the player.
		Assert.Equal(DebuffType.NONE, debuff.debuffType);
		witch.debuffType = DebuffType.POISON;
		witch.EnchantDebuff();
		Assert.Equal(DebuffType.POISON, debuff.debuffType);

		EnemyStoneGolem golem = (EnemyStoneGolem)Spawn(30104, 1);
		// One frame runs the golem's Start before Skill is called.
		UnityHost.Frame();                                       // its Start
		golem.transform.position = P.transform.position + new Vector3(300f, 80f, 0f);   // above the player's line
		float x = golem.transform.position.x;
		golem.Skill();
		Until(() => !golem.isSkill, 3f);
		// Even though it starts 80 units above the player's line, the golem moves left by its full
		// skillMoveDistance.
		Assert.Equal(x - golem.skillMoveDistance, golem.transform.position.x, 2);
	}

	[Fact]
	public void ScreenShakeStepsOnceATenthOfASecondThenSettles()
	{
		Enter();
		Transform shake = GameManager.I.gameShake.transform;
		GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5f, 5f, 0f), 1f);
		int steps = 0;
		for(int i = 0; i < 30; i++)
		{
			Vector3 last = shake.localPosition;
			UnityHost.Frame();
			steps += shake.localPosition != last ? 1 : 0;
		}
		// Only 4 or 5 of the 30 frames move the camera, about one step a tenth of a second, and
		// 0.6 s later it rests at zero.
		Assert.InRange(steps, 4, 5);                             // half a second
		Ok("wait 0.6");
		Assert.Equal(Vector3.zero, shake.localPosition);
	}

	[Fact]
	public void EnemyNextStateFollowsThePersonalityTable()
	{
		Enter();
		EnemyBase enemy = Spawn(30001, 1);
		MethodInfo next = typeof(EnemyBase).GetMethod("SetNextState", Private);
		const EnemyBase.Personality R = EnemyBase.Personality.RATIONAL, C = EnemyBase.Personality.COWARD,
			A = EnemyBase.Personality.AGGRESSIVE, B = EnemyBase.Personality.BOSS;
		const EnemyBase.State W = EnemyBase.State.WAIT, M = EnemyBase.State.MOVE, G = EnemyBase.State.GUARD, T = EnemyBase.State.ATTACK;
		// The rolls sit on each band's edges: for RATIONAL, 0 to 9 waits, 10 to 24 moves, 25 to 49
		// guards and 50 to 99 attacks.
		foreach((EnemyBase.Personality personality, int roll, EnemyBase.State state) in new[] {
			(R, 9, W), (R, 10, M), (R, 24, M), (R, 25, G), (R, 49, G), (R, 50, T), (R, 99, T),
			(C, 9, W), (C, 10, M), (C, 19, M), (C, 20, G), (C, 54, G), (C, 55, T),
			(A, 4, W), (A, 5, M), (A, 24, M), (A, 25, G), (A, 39, G), (A, 40, T),
			(B, 9, W), (B, 10, G), (B, 29, G), (B, 30, T) })
		{
			enemy.personality = personality;
			// The start state is always a different one of the four, so the assertion cannot pass
			// just by the state staying as it was.
			enemy.SetState((EnemyBase.State)(((int)state + 1) % 4));
			UnityHost.Seed(SeedFor(roll));
			next.Invoke(enemy, null);
			Assert.Equal(state, enemy.state);
		}
	}

	[Fact]
	public void GoldIsSplitIntoCoinsOf100And10And1()
	{
		Enter();
		Assert.Equal(Split(3, 4, 7), Coins(() => ObjectManager.I.CreateGold(640f, 300f, 347)));
		// 1,234 gives twelve 100 coins, because nothing larger than 100 is used.
		Assert.Equal(Split(12, 3, 4), Coins(() => ObjectManager.I.CreateGold(640f, 300f, 1234)));
		// 50 gives five 10 coins and no 1 coins.
		Assert.Equal(Split(0, 5, 0), Coins(() => ObjectManager.I.CreateGold(640f, 300f, 50)));
	}

	[Fact]
	public void LevelUpCarriesExpGrantsPointsHealsUnlocksSlotsAndStopsAtMax()
	{
		Enter();
		P.hp.value = 100f;
		P.mp.value = 10f;
		Hero.exp.value = 40;                                     // level 1 needs 30
		Ok("wait 0.1");
		Assert.Equal(2, Hero.level.value);
		Assert.Equal(10, Hero.exp.value);
		Assert.Equal(50, Hero.maxExp.value);
		Assert.Equal(5, Hero.statPoint.value);
		// A level-up heals half the 1,070 maximum HP, so 100 becomes 635, and it refills MP to
		// 100.
		Assert.Equal(635f, P.hp.value);                          // + half of 1070
		Assert.Equal(100f, P.mp.value);
		Assert.False(Hero.equipArtifactDataArray[2].unlock);

		// Levelling from 9 unlocks the third slot, and levelling from 19 the fourth.
		Hero.level.value = 9;
		P.LevelUp();
		Assert.True(Hero.equipArtifactDataArray[2].unlock);
		Assert.False(Hero.equipArtifactDataArray[3].unlock);
		Hero.level.value = 19;
		P.LevelUp();
		Assert.True(Hero.equipArtifactDataArray[3].unlock);

		Hero.level.value = 29;
		Hero.exp.value = 500;
		P.LevelUp();
		Assert.Equal(30, Hero.level.value);
		Assert.Equal(0, Hero.exp.value);
		// At level 30 the extra exp is dropped and no further exp is needed.
		Assert.Equal(0, Hero.maxExp.value);
		int points = Hero.statPoint.value;
		P.LevelUp();
		Ok("wait 1");
		Assert.Equal(30, Hero.level.value);
		// Further level-ups at the maximum grant nothing.
		Assert.Equal(points, Hero.statPoint.value);
	}

	[Fact]
	public void StageConsoleCreatesTheBossLevelsUpAndClearsTheSubStage()
	{
		Enter();
		// Without a level the console command creates nothing.
		Command("create boss");                                  // no level: nothing
		Assert.Empty(S.bossList);
		Command("create boss -3");
		EnemyBase boss = Assert.Single(S.bossList);
		Assert.Equal(30101, boss.monsterId);
		Assert.Equal(3, boss.level.value);
		// At level 3 the boss has 480 HP, against 400 at level 1.
		Assert.Equal(480f, boss.maxHp.value, 3);
		Command("levelup");
		Assert.Equal(2, Hero.level.value);
		Command("stage clear");
		// The sub stage is recorded as cleared, but the stage is not.
		Assert.Equal(1, PlayerPrefs.GetInt("10001:ui.csd.ssc.90001.00"));
		Assert.Equal(0, PlayerPrefs.GetInt("10001:ui.csd.scr.90001"));
	}

	[Fact]
	public void KillRewardsCountArtifactAndBossMultipliers()
	{
		Enter();
		Main.I.artifactTable.list.dic[40005].percent.value = 0f;  // EXP_UP_P x2, always
		Hero.equipArtifactDataArray[0].artifactId = 40005;
		Hero.equipArtifactDataArray[1].artifactId = 40020;       // BOSS_KILL_POINT_DOUBLE x2
		Hero.equipArtifactDataArray[2].artifactId = 40014;       // ENEMY_KILL_HP_REGEN 5 % of max HP

		P.hp.value = 100f;
		Spawn(30001, 1).Death();
		// The kill heals 5 % of 1,070, which is 53.5, so the HP goes from 100 to 153.5.
		Assert.Equal(153.5f, P.hp.value);
		Assert.Equal(20, Hero.exp.value);                        // 10 + 10 x (2 - 1)
		Assert.Equal(10, UserInfo.I.score.value);
		Assert.Equal(1, UserInfo.I.killCount.value);

		EnemyBase boss = Spawn(30101, 1);
		int gold = boss.gold.value;
		// The boss's coins add up to twice its gold.
		Assert.Equal(gold * 2, Coins(() => boss.Death()).Sum());
		Assert.Equal(20 + 100 + 100 + 100, Hero.exp.value);
		// The boss kill adds 100 to the score.
		Assert.Equal(110, UserInfo.I.score.value);
		Assert.True(Exists("Artifact(Clone)"));

		// Once every artifact has been obtained and the player is at level 30, the kill drops no
		// artifact and pays no exp.
		foreach(UserInfo.ObtainArtifactData data in Hero.obtainArtifactDataList.list)
			data.obtain = true;
		Hero.level.value = 30;
		int artifacts = UnityHost.AllObjects().Count(go => go.name == "Artifact(Clone)");
		Spawn(30101, 1).Death();
		Assert.Equal(artifacts, UnityHost.AllObjects().Count(go => go.name == "Artifact(Clone)"));
		Assert.Equal(320, Hero.exp.value);                       // none at max level
		Assert.Equal(3, UserInfo.I.killCount.value);
	}
}
