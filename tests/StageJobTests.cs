/*
 * Drives the Game scene the way a user would, through the command strings that Ok and Do accept,
 * and checks the game's singletons and the text from Program.Screen after each step. Enter reaches
 * stage 1-1 and reseeds the engine, so every test starts from the same random draws. Command,
 * Walk, Combo and Until build the user's gestures out of click, type and wait commands. The P, S,
 * Played and Reported shortcuts read live state, so each assertion sees the result of the commands
 * before it. Tests also set HP, exp, artifact ids and positions directly, to reach a case without
 * playing up to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the stage (JOBS.md 14-25): the example's Game scene entered as a user does, the typed commands.
/// </summary>
public class StageJobTests : GameTest
{
	/// <summary>
	/// The example's start, the lobby, the first poster's battle dialog and its Battle button: stage 1-1.
	/// The stage draws from a fresh seed, whatever the lobby drew before.
	/// </summary>
	internal static void Enter(bool sign_in = false)
	{
		// Seeding after Lobby and before the Battle click makes the stage's draws independent of
		// how many draws the lobby made, and the 1 s wait lets the scene load before any test
		// reads it.
		Lobby(sign_in);
		UnityHost.Seed(0);
		Ok("click bossWanted1.OnClick", "click battleDlg.OnBattleBtnClick", "wait 1");
	}

	/// <summary>
	/// Typed into the stage's command console, entered, and the console closed.
	/// </summary>
	internal static void Command(string text)
	{
		// The console is opened before the type step so that inputField exists, and it is closed
		// last so the following commands reach the stage's own buttons.
		Ok("click commandButton.onClick", "type inputField " + text, "click commandDlg.OnEnterBtnClick", "click commandDlg.OnCloseBtnClick");
	}

	/// <summary>
	/// Holds the left (-1) or right (1) joypad button for that long.
	/// </summary>
	internal static void Walk(int dir, float seconds)
	{
		// Any negative dir picks the left button, and zero or any positive value picks the right
		// one, so Walk(0, t) walks right.
		string button = dir < 0 ? "joypadButton0" : "joypadButton1";
		// The invariant culture keeps the decimal point a '.', so 0.05 becomes "wait 0.05" on any
		// locale, and Exit always follows Enter, so the button is released even after a zero wait.
		Ok("click " + button + ".OnPointerEnter", "wait " + seconds.ToString(CultureInfo.InvariantCulture), "click " + button + ".OnPointerExit");
	}

	/// <summary>
	/// Three attack presses 0.2 s apart, then the swing ends.
	/// </summary>
	internal static void Combo()
	{
		// The three presses and their waits take 0.9 s of game time in all.
		Ok("click joypadButton4.OnPointerDown", "wait 0.2", "click joypadButton4.OnPointerDown", "wait 0.2", "click joypadButton4.OnPointerDown", "wait 0.5");
	}

	/// <summary>
	/// Runs frames until the condition holds or the time is up.
	/// </summary>
	internal static void Until(Func<bool> done, float seconds)
	{
		// The condition is polled every 0.1 s of game time, so the total wait can overrun by up to
		// one step. The loop ends without failing when time runs out, so callers assert the
		// condition themselves afterwards.
		for(float t = 0f; t < seconds && !done(); t += 0.1f)
			Ok("wait 0.1");
	}

	/// <summary>
	/// These shortcuts are re-read on every access, so they follow the player and managers that a
	/// restart or scene load replaces.
	/// </summary>
	internal static GamePlayer P => GameManager.I.player;
	internal static StageManager S => StageManager.I;
	internal static List<string> Played => SoundManager.I.audioSource.played;
	internal static List<string> Reported => PlayGamesPlatform.Instance.reported;
	/// <summary>
	/// Only active objects count, so inactive objects that still carry the name are not reported as
	/// existing.
	/// </summary>
	internal static bool Exists(string name) => UnityHost.AllObjects().Any(go => go.name == name && go.activeInHierarchy);

	[Fact]
	public void Job14_StageStartsWithHudFadeBackgroundsAndFollowingCamera()
	{
		Enter();
		string screen = Program.Screen();
		foreach(string line in new[] { "scene: Game", "stageText: STAGE 1-1", "scoreText: SCORE : 0", "goldText: 0", "hpPotionText: 3", "playerHpText: 1,070/1,070" })
			Assert.Contains(line, screen);
		Assert.Equal("Player_10001(Clone)", P.name);
		Assert.False(GameUIManager.I.fadeRect.gameObject.activeSelf);
		Assert.Equal("FarBackground0", GameBGManager.I.farBackground.GetComponent<SpriteRenderer>().sprite.name);
		// The interstitial must still be empty here, because the ad only loads once the play timer
		// reaches 300 s, as the restart below shows.
		Assert.Null(GoogleMobileAdsManager.I.interstitialAd);   // under 5 minutes of play

		Walk(1, 2f);
		// The camera has moved right of 700 from its start at 640, but it trails the player rather
		// than passing them.
		Assert.InRange(Camera.main.transform.position.x, 700f, P.transform.position.x);
		Assert.InRange(GameUIManager.I.playerStamina.fillAmount, 0.8f, 0.95f);

		// Setting the play timer to 300 s makes the next restart load the interstitial ad, and the
		// restart also puts the player back at x 640.
		Main.I.googleAdsTime = 300f;
		Ok("click GameUIManager.OnPauseBtnClick", "click gamePauseDlg.OnRestartBtnClick", "wait 1");
		Assert.True(GoogleMobileAdsManager.I.interstitialAd.loaded);
		Assert.Equal(640f, P.transform.position.x);
	}

	[Fact]
	public void Job15_JoypadMovesJumpsCastsSkillsAndAttacks()
	{
		Enter();
		Walk(1, 1f);
		// Starting from 640, one second of walking ends 260 to 320 units to the right.
		Assert.InRange(P.transform.position.x, 900f, 960f);   // 5.7 a step
		Assert.InRange(P.sp.value, 159f, 161f);                  // -10 a second
		Ok("wait 1.2");
		// After 1.2 s of rest, stamina is back at 170 from the 160 left after walking.
		Assert.Equal(170f, P.sp.value);

		// Two jump presses 0.2 s apart give a double jump.
		Ok("click joypadButton3.OnPointerDown", "wait 0.2", "click joypadButton3.OnPointerDown", "wait 0.1");
		Assert.True(P.animator.GetCurrentAnimatorStateInfo(0).IsName("Jump2"));
		Ok("click joypadButton2.OnPointerDown");                 // no skill after a double jump
		Assert.Equal(100f, P.mp.value);
		Ok("wait 1.5");
		Assert.False(P.isJump);

		Ok("click joypadButton2.OnPointerDown");
		Assert.InRange(P.mp.value, 80f, 80.2f);
		// MP starts near 80, regains a little over 1.2 s, and loses 30 to the jump skill, which
		// leaves 56 to 57.
		Ok("wait 1", "click joypadButton3.OnPointerDown", "wait 0.2", "click joypadButton2.OnPointerDown");
		Assert.InRange(P.mp.value, 56f, 57f);                    // jump skill: 30
		Ok("wait 1.5");
		// The jump skill leaves one of the two stone kinds behind.
		Assert.True(Exists("Stone1(Clone)") || Exists("Stone2(Clone)"));

		Ok("click joypadButton4.OnPointerDown");
		Assert.True(P.animator.GetCurrentAnimatorStateInfo(0).IsName("Attack1"));
		Ok("wait 0.5");
		P.sp.value = 0f;                                         // exhausted: half speed
		float x = P.transform.position.x;
		Walk(-1, 1f);
		// At half speed, one second covers 130 to 155 units, against 260 to 320 at full stamina.
		Assert.InRange(x - P.transform.position.x, 130f, 155f);
		Walk(-1, 6f);
		// Six seconds of walking left would carry the player far past 10, so the position is
		// clamped to the bound exactly.
		Assert.Equal(10f, P.transform.position.x);              // held at the stage's left bound
	}

	[Fact]
	public void Job16_SectionSpawnsAndLocksGoSignWhenIdle()
	{
		Enter();
		// After 31 s of standing still the GO sign has shown, but no enemy has spawned yet.
		Ok("wait 31");
		Assert.Contains("title: GO!", Program.Screen());
		Assert.Contains("FX_Go", Played);
		Assert.Empty(S.enemyList);

		// Walking 4.6 s right passes the middle of section 1, which locks movement to 640 to 2560
		// and spawns that section's enemies.
		Walk(1, 4.6f);
		Assert.True(S.IsMoveLock());
		Assert.Equal(640f, S.moveLockMinXPos);
		Assert.Equal(2560f, S.moveLockMaxXPos);
		Assert.NotEmpty(S.enemyList);
		Assert.All(S.enemyList, e => Assert.Contains(e.monsterId, new[] { 30001, 30002 }));
		Walk(1, 3f);
		// Walking right stops at 2550, 10 short of the lock's maximum, just as the left stage
		// bound holds the player at 10.
		Assert.Equal(2550f, P.transform.position.x);
	}

	[Fact]
	public void Job17_HitsBothWaysWithComboCounter()
	{
		Enter();
		Walk(1, 4.6f);
		EnemyBase enemy = S.enemyList.OrderBy(e => Math.Abs(e.transform.position.x - P.transform.position.x)).First();
		// The nearest enemy lies behind the player, so a combo while still facing right reaches
		// nothing.
		Assert.True(enemy.transform.position.x < P.transform.position.x);
		Combo();                                                // facing right: nothing in reach
		Assert.Equal(0, GameManager.I.combo);
		Assert.Equal(enemy.maxHp.value, enemy.hp.value);

		// A 0.05 s tap to the left turns the player round with hardly any movement.
		Walk(-1, 0.05f);
		Combo();
		Combo();
		Assert.Equal(3, GameManager.I.combo);
		Assert.True(enemy.isDeath);
		// The player's HP is below its maximum, which shows the enemy hit back.
		Assert.True(P.hp.value < P.userPlayerData.maxHp.value);
	}

	[Fact]
	public void Job18_KillPaysExpScoreGoldAndLevelsUp()
	{
		Enter();
		// With slayer on, any landed hit kills, as the rule tests show with an attack of 1.
		Command("set slayer -on");
		Walk(1, 4.6f);
		// This is five short of the 30 that level 1 needs, so the kill's 10 exp levels up once and
		// carries 5.
		Hero.exp.value = 25;
		Walk(-1, 0.05f);
		Combo();                                                // the first step kills, the next ones find it dead
		Assert.Equal(1, UserInfo.I.killCount.value);
		Assert.Equal(10, UserInfo.I.score.value);
		Assert.True(Exists("Gold(Clone)"));
		Assert.Equal(2, Hero.level.value);                      // 25 + 10 of 30
		Assert.Equal(5, Hero.exp.value);
		Assert.Equal(5, Hero.statPoint.value);
		Assert.Contains("playerLevelText: 2", Program.Screen());
		Assert.Contains("FX_LevelUp", Played);
	}

	[Fact]
	public void Job19_DropsArePickedUpAfterTheirBounce()
	{
		Enter();
		Command("set slayer -on");
		Command("create boss -1");
		// The boss is placed 150 units to the right of the player, in the facing direction, so one
		// attack reaches it.
		S.bossList[0].transform.position = P.transform.position + new Vector3(150f, 0f, 0f);
		Ok("click joypadButton4.OnPointerDown", "wait 0.3");
		Assert.True(S.bossList[0].isDeath);
		DropItemObject[] drops = GameManager.I.objectParent.GetComponentsInChildren<DropItemObject>();
		Assert.Contains(drops, d => d.itemType == ItemType.ARTIFACT);
		// Fresh drops cannot be collected yet, so the gold stays at 0 until they have bounced.
		Assert.All(drops, d => Assert.False(d.enableGain));
		Assert.Equal(0, UserInfo.I.gold.value);                // not before the bounce
		Ok("wait 2");
		// Only the coins that landed right of the start at 640 are summed, because walking right
		// for 2 s collects just those.
		int right = drops.Where(d => d.itemType == ItemType.GOLD && d.transform.position.x > 640f).Sum(d => d.count.value);
		Walk(1, 2f);
		Assert.Equal(right, UserInfo.I.gold.value);
		// Walking back left reaches the artifact, and its dialog pauses the game.
		Walk(-1, 3f);
		Assert.True(GameUIManager.I.gainArtifactDlg.dialog.activeInHierarchy);
		Assert.True(GameManager.I.isPause);
		Assert.Equal(1, Hero.GetObtainArtifactCount());
		Assert.Contains("FX_GetArtifact", Played);

		UIGainArtifactDlg gain = GameUIManager.I.gainArtifactDlg;
		gain.Enable(false);
		// Closing the dialog and opening it again with another id must leave a single icon in the
		// slot, not two.
		gain.Enable(true, 40002);                               // the next artifact's notice
		Ok("wait 0.1");
		Assert.Equal(1, gain.iconSlot.transform.childCount);
	}

	[Fact]
	public void Job20_BarrelBreaksOnlyWhenHitAndTheThiefPaysAndRunsOff()
	{
		Enter();
		for(int i = 0; i < 10 && !UnityHost.AllObjects().Any(go => go.GetComponent<ThiefObject>() != null); i++)
			Ok("click GameUIManager.OnPauseBtnClick", "click gamePauseDlg.OnRestartBtnClick", "wait 1");   // a thief in half the stages
		// Single fails if the restarts found no thief, or more than one.
		ThiefObject thief = UnityHost.AllObjects().Select(go => go.GetComponent<ThiefObject>()).Single(t => t != null);
		Assert.Equal(ThiefObject.State.SLEEP, thief.state);
		Walk(1, 5f);                                            // past the barrel, somewhere in 1280-2560
		Assert.True(Exists("Barrel(Clone)"));
		Assert.NotEqual(ThiefObject.State.SLEEP, thief.state);   // woke near the camera

		Transform barrel = UnityHost.AllObjects().Single(go => go.name == "Barrel(Clone)").transform;
		// The barrel is put 100 units ahead of the player and the thief 600 away, so the attack
		// hits only the barrel.
		barrel.position = new Vector3(P.transform.position.x + 100f, barrel.position.y, barrel.position.z);
		thief.transform.position = P.transform.position + new Vector3(600f, 0f, 0f);   // out of reach
		Ok("click joypadButton4.OnPointerDown", "wait 0.5");
		Assert.False(Exists("Barrel(Clone)"));
		Assert.Contains("FX_Crash01", Played);
		Assert.DoesNotContain("FX_Thief", Played);

		int coins = UnityHost.AllObjects().Count(go => go.name == "Gold(Clone)");
		// The thief is moved inside the attack's reach so that the next press hits it.
		thief.transform.position = P.transform.position + new Vector3(100f, -41f, 0f);
		Ok("click joypadButton4.OnPointerDown", "wait 0.5");
		Assert.Contains("FX_Thief", Played);
		Assert.True(UnityHost.AllObjects().Count(go => go.name == "Gold(Clone)") > coins);
		Ok("wait 15");
		// Unity's equality treats a destroyed object as null, so a thief that has run off and been
		// destroyed also passes.
		Assert.True(thief == null || thief.state == ThiefObject.State.RUN);
	}

	[Fact]
	public void Job21_PotionsHealCappedAndAreRefusedWhenUseless()
	{
		Enter();
		Ok("click GameUIManager.OnHpPotionClick");               // HP full
		Assert.Equal(3, Hero.hpPotion.value);
		// The skill spends MP, and the MP potion then fills it back to 100 and uses one of three
		// potions.
		Ok("click joypadButton2.OnPointerDown", "wait 0.8", "click GameUIManager.OnMpPotionClick");
		Assert.Equal(100f, P.mp.value);
		Assert.Equal(2, Hero.mpPotion.value);

		P.hp.value = 300f;
		Ok("click GameUIManager.OnHpPotionClick");
		// Starting from 300, the potion heals 500.
		Assert.Equal(800f, P.hp.value);
		Assert.Contains("hpPotionText: 2", Program.Screen());
		P.hp.value = 900f;
		Ok("click GameUIManager.OnHpPotionClick");
		// From 900, the 500 heal is capped at the 1,070 maximum.
		Assert.Equal(1070f, P.hp.value);
		Main.I.artifactTable.list.dic[40015].percent.value = 0f;  // HP_POSION_DOUBLE_P x2, always
		Hero.equipArtifactDataArray[0].artifactId = 40015;
		P.hp.value = 10f;
		Ok("click GameUIManager.OnHpPotionClick");
		// The doubled heal of 1,000 from 10 stays under the cap.
		Assert.Equal(1010f, P.hp.value);
		Hero.hpPotion.value = 0;
		P.hp.value = 300f;
		Ok("click GameUIManager.OnHpPotionClick");
		// With no potions left, the click changes nothing.
		Assert.Equal(300f, P.hp.value);
	}

	[Fact]
	public void Job22_PauseStopsTheStageUntilResumeAndRestartsOrExits()
	{
		Enter();
		Ok("click GameUIManager.OnPauseBtnClick");
		Assert.True(GameManager.I.isPause);
		Assert.Contains("title: PAUSE", Program.Screen());
		Assert.False(P.animator.enabled);
		Walk(1, 0.5f);
		// While paused, the held button does not move the player from 640.
		Assert.Equal(640f, P.transform.position.x);
		Ok("click gamePauseDlg.OnResumeBtnClick");
		Assert.False(GameManager.I.isPause);
		Assert.True(P.animator.enabled);

		// Escape pauses the game just as the pause button does.
		Ok("key Escape");
		Assert.True(GameManager.I.isPause);
		Ok("click gamePauseDlg.OnResumeBtnClick", "click GameUIManager.OnApplicationFocus true");
		Assert.False(GameManager.I.isPause);
		// Losing application focus pauses the game, and regaining it after a resume leaves it
		// running.
		Ok("click GameUIManager.OnApplicationFocus false");
		Assert.True(GameManager.I.isPause);
		// The option dialog pauses the game until it is closed.
		Ok("click gamePauseDlg.OnResumeBtnClick", "click GameUIManager.OnOptionBtnClick");
		Assert.True(GameManager.I.isPause);
		Ok("click optionDlg.OnCloseBtnClick");
		Assert.False(GameManager.I.isPause);

		Walk(1, 0.5f);
		Ok("click GameUIManager.OnPauseBtnClick", "click gamePauseDlg.OnRestartBtnClick", "wait 1");
		// A restart returns the player to 640 and leaves the game unpaused.
		Assert.Equal(640f, P.transform.position.x);
		Assert.False(GameManager.I.isPause);
		Ok("click GameUIManager.OnPauseBtnClick", "click gamePauseDlg.OnExitBtnClick", "wait 1");
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void Job23_DeathSavesShowsGameOverRevivesOnceAndExits()
	{
		// Signing in makes the leaderboard report at exit land in Reported.
		Enter(sign_in: true);
		Hero.exp.value = 7;
		P.hp.value = 1f;
		Command("create boss -1");
		Until(() => P.isDeath, 20f);
		Assert.True(P.isDeath);
		// The exp of 7 is already saved when the player dies, before any exit.
		Assert.Equal(7, PlayerPrefs.GetInt("10001:ui.pi.exp"));
		// The game-over dialog only appears about 2 s after death.
		Assert.DoesNotContain("title: GAME OVER", Program.Screen());
		Ok("wait 2");
		Assert.Contains("title: GAME OVER", Program.Screen());
		Assert.Contains("FX_GameOver", Played);

		Ok("click aliveButton.onClick");
		Assert.False(P.isDeath);
		// The revive restores 321 HP, which is 30 % of 1,070, and makes the player invincible.
		Assert.Equal(321f, P.hp.value);
		Assert.True(P.isInvincibile);
		Assert.False(GameManager.I.isPause);

		P.hp.value = 1f;
		Until(() => P.isDeath, 20f);
		Ok("wait 2");
		Assert.True(P.isDeath);
		Assert.Contains("title: GAME OVER", Program.Screen());
		// A second revive in the same run is refused with an error, and the player stays dead.
		Assert.Contains("error:", Do("click aliveButton.onClick"));   // once a run
		Assert.True(P.isDeath);

		// The ad is loaded before the exit so that the exit's showing of it can be checked.
		GoogleMobileAdsManager.I.LoadInterstitialAd();
		GoogleMobileAds.Api.InterstitialAd ad = GoogleMobileAdsManager.I.interstitialAd;
		Ok("click gameOverDlg.OnExitBtnClick", "wait 1");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(ad.shown);
		Assert.Contains("ReportScore 0 LEADERBOARD_ID_PLACEHOLDER", Reported);
	}

	[Fact]
	public void Job24_PortalGoesToTheNextSubStageThenBackToTheLobby()
	{
		Enter();
		// The player is placed just left of the portal, so a short walk right enters it.
		P.transform.position = new Vector3(3400f, 250f, 0f);   // beside the portal
		Walk(1, 0.3f);
		Assert.True(P.isPortal);
		float x = P.transform.position.x;
		Walk(-1, 0.3f);                                          // no walking out of it
		Assert.True(P.transform.position.x >= x);
		Ok("wait 1");
		Assert.Contains("stageText: STAGE 1-2", Program.Screen());
		// Only the first sub stage is marked cleared, and the stage itself is not cleared yet.
		Assert.Equal(new[] { 1, 0 }, Hero.clearStageDataList.dic[90001].subStageClearList);
		Assert.Equal(0, Hero.clearStageDataList.dic[90001].stageClear);

		// The second sub stage's portal leads back to the Main scene after 3 s, which saves the
		// stage clear and pays the stage reward.
		P.transform.position = new Vector3(4700f, 250f, 0f);
		Walk(1, 0.3f);
		Ok("wait 3");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("10001:ui.csd.scr.90001"));
		Assert.Contains("Stage reward: 1,000 gold!", Program.Screen());
	}

	[Fact]
	public void Job25_AchievementsAreReportedWhenSignedIn()
	{
		Enter(sign_in: true);
		for(int i = 0; i < 3; i++)
			Command("levelup");
		// Three level-ups from level 1 reach level 4, below the first level tier.
		Assert.Empty(Reported);                                 // level 4: no tier yet
		Command("levelup");
		Assert.Equal(new[] { "ReportProgress ACHIEVEMENT_ID_LEVEL_5 100" }, Reported);
		// Fifty combo counts reach the combo tier.
		for(int i = 0; i < 50; i++)
			GameManager.I.AddComboCount();
		Assert.Contains("ReportProgress ACHIEVEMENT_COMBO_50_ID_PLACEHOLDER 100", Reported);

		// Reported is cleared so that only the reports from CheckAchievement are compared, in the
		// order it sends them.
		Reported.Clear();
		UserInfo.I.killCount.value = 1000;
		UserInfo.I.CheckAchievement();
		Assert.Equal(new[] { "ReportProgress YOUR_ACHIEVEMENT_ID_ARTIFACTS 0", "ReportProgress YOUR_ACHIEVEMENT_ID_LEVEL_5 100",
			"ReportProgress YOUR_ACHIEVEMENT_ID_KILL_1000 100" }, Reported);
	}
}
