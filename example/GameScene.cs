// The example host: the stage scene (Game) and the prefabs the stage code loads or instantiates, made of the game's own components.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Game scene. The order matters because the StageManager and EffectManager fields
	/// below copy GameParts' static references, and those stay null until RegisterPrefabs has run.
	/// </summary>
	static void BuildGame()
	{
		// Has to run before any GameParts field is read. On a second build of the scene it returns
		// at once because portal is already set, so the same prefab objects are handed out again.
		GameParts.RegisterPrefabs();

		// The camera hangs under this object, so anything that moves the parent's transform
		// carries the camera with it while the camera's own local position stays unchanged.
		GameObject shake = new GameObject("GameShake");
		shake.AddComponent<ShakeObject>();
		GameObject camera = Camera();
		camera.transform.SetParent(shake.transform);
		camera.AddComponent<GameCamera>().valocity = 10f;
		Sound("BGM_Game");

		GameObject objects = new GameObject("ObjectParent");
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		// The same ShakeObject the camera was parented to, so GameManager reaches the object that
		// carries the camera.
		game.gameShake = shake.GetComponent<ShakeObject>();
		game.objectParent = objects;

		StageManager stage = new GameObject("StageManager").AddComponent<StageManager>();
		stage.portalPrefab = GameParts.portal;
		stage.barrelPrefab = GameParts.barrel;
		stage.thiefPrefab = GameParts.thief;

		GameBGManager bg = new GameObject("GameBGManager").AddComponent<GameBGManager>();
		bg.farBackground = Child(bg.gameObject, "farBackground");
		bg.farBackground.AddComponent<SpriteRenderer>();
		bg.nearBackground = Child(bg.gameObject, "nearBackground");
		bg.nearBackground.AddComponent<SpriteRenderer>();
		bg.bossEffect = Child(bg.gameObject, "bossEffect");
		// Red with alpha 0, so the boss overlay starts out invisible even though its renderer
		// already exists.
		bg.bossEffect.AddComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0f);
		// Each background layer gets two named 2048 by 720 sprites, one for index 0 and one for
		// index 1.
		bg.farBackgroundSprite = new Sprite[] { new Sprite("FarBackground0", 2048, 720), new Sprite("FarBackground1", 2048, 720) };
		bg.nearBackgroundSprite = new Sprite[] { new Sprite("NearBackground0", 2048, 720), new Sprite("NearBackground1", 2048, 720) };

		EffectManager effect = new GameObject("EffectManager").AddComponent<EffectManager>();
		effect.graphicNumberTextPrefabArray = GameParts.numberTexts;
		effect.graphicTextPrefabArray = GameParts.graphicTexts;
		effect.effectPrefabArray = GameParts.effects;
		effect.particlePrefabArray = GameParts.particles;
		// The ten drop items and the two stones, in the order GameParts built them.
		new GameObject("ObjectManager").AddComponent<ObjectManager>().objectArray = GameParts.objects;

		// The UI is built last, after every manager already exists.
		GameUI();
	}

	/// <summary>
	/// The HUD, signs, dialogs and joypad under GameUIManager; what the code only refers to is a blank placeholder.
	/// </summary>
	static void GameUI()
	{
		// One artifact icon prefab, shared by the character dialog's four slots and by the
		// gain-artifact dialog.
		GameObject artifactIcon = UnityHost.NewPrefab("artifactIcon");
		// Called only to fit the prefab with its UIArtifactIcon and a SingleImage that holds one
		// blank entry per artifact id.
		ArtifactIcon(artifactIcon);
		GameObject root = new GameObject("GameUIManager");
		GameUIManager ui = root.AddComponent<GameUIManager>();

		GameObject combo = Child(root, "comboCount");
		// The counter gets its own RectTransform because the Child helper used here makes only a
		// plain GameObject.
		combo.AddComponent<RectTransform>();
		ui.comboCount = combo.AddComponent<UIComboCount>();
		GameObject go = Child(root, "goSign");
		go.SetActive(false);
		// A single two-second GoSign state whose PlaySound event falls at 0.1 into the clip; the
		// controller starts in Idle.
		go.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController("Idle").State("GoSign", 2f).Event("GoSign", 0.1f, "PlaySound");
		ui.goSign = go.AddComponent<UIGoSign>();
		Child(go, "title").AddComponent<Text>().text = "GO!";
		GameObject warning = Child(root, "warningSign");
		warning.SetActive(false);
		// Warning also lasts two seconds and is entered through the isWarning rule, which names no
		// value and no source states.
		warning.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController("Idle").State("Warning", 2f).Rule("isWarning", null, "Warning");
		ui.warningSign = warning.AddComponent<UIWarningSign>();
		Child(warning, "title").AddComponent<Text>().text = "WARNING";

		UIPlayerInfoWindow info = Child(root, "playerInfoWindow").AddComponent<UIPlayerInfoWindow>();
		ui.playerInfoWindow = info;
		// Four equip icons, matching the four artifact slots that ArtifactSlots builds.
		info.artifactEquipIconArray = new UIArtifactEquipIcon[4];
		for(int i = 0; i < info.artifactEquipIconArray.Length; i++)
		{
			info.artifactEquipIconArray[i] = Child(info.gameObject, "artifactEquipIcon" + i).AddComponent<UIArtifactEquipIcon>();
			// Each icon gets a nested artifactIcon child, wired like the shared prefab with the
			// same twenty blank image entries.
			info.artifactEquipIconArray[i].artifactIcon = ArtifactIcon(Child(info.artifactEquipIconArray[i].gameObject, "artifactIcon"));
		}

		UICharacterDlg character = Dialog<UICharacterDlg>(root, "characterDlg");
		ui.characterDlg = character;
		// The game scene makes its own equipment icon prefabs, each with one blank image entry per
		// equipment level from 1 to 5.
		character.helmetIconPrefab = EquipIcon("helmetIcon");
		character.armorIconPrefab = EquipIcon("armorIcon");
		character.pantsIconPrefab = EquipIcon("pantsIcon");
		character.shoesIconPrefab = EquipIcon("shoesIcon");
		character.weaponIconPrefab = EquipIcon("weaponIcon");
		// Five empty entries each, one per equipment kind listed above; nothing in this method
		// fills them.
		character.equipSlot = new GameObject[5];
		character.statIconBtn = new GameObject[5];
		character.artifactSlot = ArtifactSlots(character.gameObject, artifactIcon);

		// Created in the order they stack: a later dialog takes Escape first.
		ui.optionDlg = Dialog<UIOptionDlg>(root, "optionDlg");
		UIHelpDlg help = Dialog<UIHelpDlg>(root, "helpDlg");
		ui.helpDlg = help;
		// Three pages and three toggles, left empty here. OptionAndHelp at the end dereferences
		// every entry, so all of them have to be set before it runs.
		help.page = new GameObject[3];
		help.pageToggle = new Toggle[3];
		ui.gamePauseDlg = Dialog<UIGamePauseDlg>(root, "gamePauseDlg");
		ui.gameOverDlg = Dialog<UIGameOverDlg>(root, "gameOverDlg");
		ui.gainArtifactDlg = Dialog<UIGainArtifactDlg>(root, "gainArtifactDlg");
		ui.gainArtifactDlg.artifactIconPrefab = artifactIcon;
		ui.commandDlg = Dialog<UICommandDlg>(root, "commandDlg");
		ui.messageBoxDlg = Dialog<UIMessageBoxDlg>(root, "messageBoxDlg");
		// The stage's button for the developer console, wired in the scene.
		Child(root, "commandButton").AddComponent<Button>().onClick.AddListener(() => ui.commandDlg.Enable(true));

		// Runs after every dialog exists and before the lines below, which use members this method
		// never assigns: the pause and game-over dialog objects, the alive button and the option
		// toggles.
		Placeholders.Fill(root);

		Child(ui.gamePauseDlg.dialog, "title").AddComponent<Text>().text = "PAUSE";
		Child(ui.gameOverDlg.dialog, "title").AddComponent<Text>().text = "GAME OVER";
		// The game-over dialog's alive button calls that dialog's own handler.
		ui.gameOverDlg.aliveButton.onClick.AddListener(ui.gameOverDlg.OnAliveBtnClick);
		OptionAndHelp(ui.optionDlg, help);
	}

	/// <summary>
	/// The Game scene's prefabs as the Unity editor would have made them: plain numbers in units
	/// (one a pixel) and per-FixedUpdate steps, the ground line of the player at y 150.
	/// </summary>
	static class GameParts
	{
		/// <summary>
		/// Every Body call copies this value into groundYPos, so all bodies share one ground line.
		/// </summary>
		const float Ground = 150f;

		/// <summary>
		/// RegisterPrefabs fills these together, and portal also serves as the flag that they
		/// already exist.
		/// </summary>
		public static GameObject portal, barrel, thief;
		public static GameObject[] numberTexts, graphicTexts, effects, particles, objects;

		public static void RegisterPrefabs()
		{
			if(portal != null)
				return;

			// One digit prefab holds the ten sprites Number0 to Number9 and is shared by all five
			// number texts.
			GameObject digit = Prefab("GraphicNumber");
			GraphicNumber number = digit.AddComponent<GraphicNumber>();
			for(int i = 0; i < 10; i++)
				number.numberSprite[i] = new Sprite("Number" + i);
			// Five floating numbers that differ only by name and color, for example red for HP the
			// player loses and yellow for an enemy's critical hit.
			numberTexts = new GameObject[] { NumberText("DecreaseHP_Player", Color.red, digit), NumberText("IncreaseHP_Player", new Color(0f, 1f, 0f), digit),
				NumberText("IncreaseMP_Player", new Color(0f, 0f, 1f), digit), NumberText("DecreaseHP_Enemy", Color.white, digit),
				NumberText("DecreaseHP_Enemy_Critical", Color.yellow, digit) };

			GameObject critical = Prefab("GraphicText");
			critical.AddComponent<GraphicText>().textSprite = new Sprite[] { new Sprite("Critical") };
			// Stays in Idle until isCritical moves it to Critical. Each state lasts 0.8, and the
			// object is removed through its animation.
			Anim(critical, new AnimatorController("Idle").State("Idle", 0.8f).State("Critical", 0.8f).Rule("isCritical", null, "Critical"));
			Lifetime(critical, DestroyObject.DestroyType.ANI, 1f);
			graphicTexts = new GameObject[] { critical };

			GameObject hit = Prefab("EffectObject");
			hit.AddComponent<SpriteRenderer>();
			// The Index parameter picks the clip: 1 plays Hit and 3 plays Shockwave. No rule
			// covers any other value, so the object then stays in Effect.
			Anim(hit, new AnimatorController("Effect").State("Effect", 0.4f).State("Hit", 0.4f).State("Shockwave", 0.6f)
				.Rule("Index", 1, "Hit").Rule("Index", 3, "Shockwave"));
			Lifetime(hit, DestroyObject.DestroyType.ANI, 1f);
			GameObject stun = Prefab("StunEffect");
			// Stun is the only effect here that loops and gets no Lifetime, so nothing in this
			// code ends it.
			Anim(stun, new AnimatorController("Stun").State("Stun", 0.5f, true));
			effects = new GameObject[] { hit, Effect("LevelUpEffect"), Effect("AliveEffect"), stun };

			// Heal and mana particles run for 1 and poison for 3600, so the poison system keeps
			// going far longer than the other two.
			particles = new GameObject[] { Particle("Particle-Heal", 1f), Particle("Particle-Heal_Mp", 1f), Particle("Particle-Poison", 3600f) };

			// Built before the players, which receive both stones; the stones are also listed in
			// objects.
			GameObject stone1 = Stone("Stone1"), stone2 = Stone("Stone2");
			// Gold and most other drops get an active time of 10, while the artifact drop passes
			// 0.
			GameObject gold = Drop("Gold", ItemType.GOLD, 10f);
			// Index 1, 2 or 3 picks one of three looping gold clips.
			Anim(gold, new AnimatorController("Gold1").State("Gold1", 1f, true).State("Gold2", 1f, true).State("Gold3", 1f, true)
				.Rule("Index", 1, "Gold1").Rule("Index", 2, "Gold2").Rule("Index", 3, "Gold3"));
			GameObject artifact = Drop("Artifact", ItemType.ARTIFACT, 0f);
			SingleSprite icon = Child(artifact, "icon").AddComponent<SingleSprite>();
			icon.spriteRenderer = icon.gameObject.AddComponent<SpriteRenderer>();
			// ArtifactIds is the lobby file's list of twenty ids, so the artifact drop's sprite
			// list gets twenty blank entries keyed by them.
			foreach(int id in ArtifactIds)
				icon.spriteList.Add(new SingleSprite.SpriteData { id = id });
			artifact.AddComponent<ArtifactObject>().icon = icon;
			objects = new GameObject[] { gold, Drop("Jewelry", ItemType.JEWELRY, 10f), artifact, stone1, stone2,
				Drop("PotionHp", ItemType.POTION_HP, 10f), Drop("PotionMp", ItemType.POTION_MP, 10f),
				Drop("Apple", ItemType.APPLE, 10f), Drop("Bread", ItemType.BREAD, 10f), Drop("Meat", ItemType.MEAT, 10f) };

			// Tagged Portal with a 100 by 300 box. Index 1 switches it to Next and 2 switches it
			// to Exit.
			portal = Prefab("Portal", "Portal");
			portal.AddComponent<BoxCollider2D>().size = new Vector2(100f, 300f);
			Anim(portal, new AnimatorController("Idle").State("Idle", 1f, true).State("Next", 1f, true).State("Exit", 1f, true)
				.Rule("Index", 1, "Next").Rule("Index", 2, "Exit"));
			portal.AddComponent<PortalObject>();

			barrel = Prefab("Barrel");
			// An 80 by 100 box with a Rigidbody2D. Its ItemDropObject gets a gold range of 10 to
			// 30.
			Body(barrel, 80f, 100f, 1f, 0.2f, true);
			barrel.AddComponent<SpriteRenderer>();
			ItemDropObject box = barrel.AddComponent<ItemDropObject>();
			box.minGold = 10;
			box.maxGold = 30;

			thief = Prefab("Thief");
			// The thief's body feeds its shadow, which follows the character child.
			Shadow(thief, Body(thief, 80f, 150f, 1f, 0.2f, true), Child(thief, "character"));
			Anim(thief, new AnimatorController("Idle").State("Idle", 1f, true).State("Move", 0.6f, true).State("Blow", 0.3f)
				.Rule("isMove", true, "Move").Rule("isMove", false, "Idle").Rule("isBlow", null, "Blow"));
			ThiefObject t = thief.AddComponent<ThiefObject>();
			t.minGold = 5;
			t.maxGold = 10;
			t.activityTime = 15f;
			t.speed = 3f;

			// The player's shockwave: a 600 by 200 PlayerAttack box with no knockback and no
			// critical, removed by time 0.3 after it spawns.
			GameObject shockwave = Prefab("Shockwave");
			Attack(shockwave, "PlayerAttack", 600f, 200f, 0f, 0f, false);
			Lifetime(shockwave, DestroyObject.DestroyType.TIME, 0.3f);
			// Builds one prefab per player table entry and registers it by path; for example id 7
			// becomes "Prefabs/Player/Player_7". All players share the one shockwave and stone
			// prefabs.
			foreach(PlayerTable.PlayerData p in Main.I.playerTable.list.list)
				UnityHost.RegisterPrefab("Prefabs/Player/Player_" + p.id, Player(p.id, shockwave, new GameObject[] { stone1, stone2 }));

			// A single HP gauge prefab that every enemy below points to.
			GameObject gauge = Prefab("EnemyHPGauge");
			gauge.AddComponent<EnemyHPGauge>();
			Placeholders.Fill(gauge);

			// The arrow has speed 12 and a 60 by 20 box; the fireball has speed 10 and an 80 by 80
			// box. Both are disposable enemy attacks removed by the SCREEN lifetime type.
			GameObject arrow = Missile("Arrow", 12f, 60f, 20f);
			GameObject fireball = Missile("Fireball", 10f, 80f, 80f);
			// Lightning is a 100 by 400 EnemyAttack box that lasts 0.5, with knockback and
			// critical of 5.
			GameObject lightning = Prefab("Lightning");
			Attack(lightning, "EnemyAttack", 100f, 400f, 5f, 5f, false);
			Lifetime(lightning, DestroyObject.DestroyType.TIME, 0.5f);
			GameObject stalagmite = Prefab("Stalagmite");
			// Body already adds a 60 by 120 collider to the stalagmite, so Attack keeps that box
			// and ignores its own size arguments.
			Body(stalagmite, 60f, 120f, 1f, 0f, false);
			Attack(stalagmite, "EnemyAttack", 60f, 120f, 5f, 5f, false);
			stalagmite.AddComponent<StalagmiteObject>();

			// With one strike name, the attack point is on only between 0.2 and 0.8 of each Attack
			// pass.
			Enemy(30001, typeof(EnemyBase), EnemyBase.Personality.RATIONAL, 100f, 300f, gauge, EnemyStates(), null, "Attack");
			// No strike names are given, so the archer's attack point gets no collider.
			// CreateArrow fires halfway into Attack.
			Enemy(30002, typeof(EnemyArcher), EnemyBase.Personality.COWARD, 300f, 200f, gauge, EnemyStates().Event("Attack", 0.5f, "CreateArrow"),
				e => ((EnemyArcher)e).arrowObjectPrefab = arrow);
			// The extra step runs after Enemy's defaults, so it can override them: poison for 6
			// and an attackCount of 3.
			Enemy(30003, typeof(EnemyWitchman), EnemyBase.Personality.RATIONAL, 300f, 200f, gauge, EnemyStates().Event("Attack", 0.5f, "EnchantDebuff"), e =>
			{
				((EnemyWitchman)e).debuffType = DebuffType.POISON;
				((EnemyWitchman)e).debuffTime = 6f;
				e.attackCount = 3;
			});
			// "Skill2:0:0.8" keeps the attack point on from the start of Skill2 up to 0.8, in
			// addition to the default window on Attack.
			Enemy(30101, typeof(EnemyGoblinKing), EnemyBase.Personality.BOSS, 150f, 300f, gauge,
				EnemyStates().State("Skill", 1f, true).State("Skill1", 1f, true).State("Skill2", 0.5f), null, "Attack", "Skill2:0:0.8");
			Enemy(30102, typeof(EnemySkeletonKing), EnemyBase.Personality.BOSS, 150f, 300f, gauge,
				EnemyStates().State("Skill", 1f, true).State("Skill1", 1f, true).State("Skill2", 0.5f), e =>
			{
				((EnemySkeletonKing)e).lightningPrefab = lightning;
				((EnemySkeletonKing)e).lightningCount = 4;
			}, "Attack");
			// CreateStalagmite fires halfway through a 1.2 Skill. The four-entry prefab array
			// holds the same stalagmite in every slot.
			Enemy(30103, typeof(EnemyCyclops), EnemyBase.Personality.BOSS, 150f, 300f, gauge,
				EnemyStates().State("Skill", 1.2f).Event("Skill", 0.5f, "CreateStalagmite"), e =>
			{
				((EnemyCyclops)e).stalagmiteCount = 5;
				((EnemyCyclops)e).stalagmitePrefab = new GameObject[] { stalagmite, stalagmite, stalagmite, stalagmite };
			}, "Attack");
			// "Skill1:0:1" keeps the attack point on for the whole of each Skill1 pass, during
			// which the golem moves 600 over 1.
			Enemy(30104, typeof(EnemyStoneGolem), EnemyBase.Personality.BOSS, 150f, 300f, gauge,
				EnemyStates().State("Skill", 1f, true).State("Skill1", 0.5f, true).State("Skill2", 0.6f)
					.Event("Skill1", 0.5f, "MoveShake").Event("Skill2", 0.3f, "Shake"), e =>
			{
				((EnemyStoneGolem)e).skillMoveDistance = 600f;
				((EnemyStoneGolem)e).skillMoveTime = 1f;
			}, "Attack", "Skill1:0:1");
			Enemy(30105, typeof(EnemyDiablo), EnemyBase.Personality.BOSS, 150f, 300f, gauge,
				EnemyStates().State("Skill", 1f).Event("Skill", 0.5f, "CreateFireball"), e => ((EnemyDiablo)e).fireballPrefab = fireball, "Attack");
		}

		static GameObject Player(int id, GameObject shockwave, GameObject[] stones)
		{
			GameObject go = Prefab("Player_" + id);
			// An 80 by 200 box with a Rigidbody2D and x bounce switched on.
			PhysicsObject body = Body(go, 80f, 200f, 1f, 0.2f, true);
			body.enableXBounce = true;
			// Blow and Level Up come only from idle states: the code waits for an attack clip (tag Attack) to end
			// and would wait for ever if they cut it. Death is tagged Attack for the same wait.
			string[] ground = { "Idle", "Walk", "Blow", "Attack1", "Attack2", "Attack3", "JumpAttack" };
			// alive adds Jump and Jump2 to ground. skillIndex 1 enters Skill1 only from ground
			// states, while skillIndex 2 enters JumpSkill from any alive state.
			string[] alive = { "Idle", "Walk", "Blow", "Attack1", "Attack2", "Attack3", "JumpAttack", "Jump", "Jump2" };
			// Rules list the states they may leave from. For example, isWalk true enters Walk only
			// from Idle, and attackCombo 2 enters Attack2 from any alive state.
			Anim(go, new AnimatorController("Idle").State("Idle", 1f, true).State("Walk", 0.6f, true)
				.State("Attack1", 0.35f, false, "Attack").State("Attack2", 0.35f, false, "Attack").State("Attack3", 0.45f, false, "Attack")
				.State("JumpAttack", 0.35f, false, "Attack").State("Jump", 1f).State("Jump2", 1f)
				.State("Skill1", 0.6f, false, "Skill").State("JumpSkill", 0.3f, true, "Skill")
				.State("Blow", 0.3f).State("Level Up", 1f).State("Death", 1f, true, "Attack").State("Portal", 1f)
				.Event("Jump", 0.02f, "JumpIn").Event("Jump2", 0.02f, "JumpIn")
				.Rule("isDeath", true, "Death").Rule("isDeath", false, "Idle", "Death")
				.Rule("isPortal", true, "Portal")
				.Rule("isLevelUp", null, "Level Up", "Idle", "Walk", "Blow")
				.Rule("isBlow", null, "Blow", "Idle", "Walk")
				.Rule("skillIndex", 1, "Skill1", ground).Rule("skillIndex", 2, "JumpSkill", alive)
				.Rule("isSkill", false, "Idle", "Skill1", "JumpSkill")
				.Rule("attackCombo", 1, "JumpAttack", "Jump", "Jump2").Rule("attackCombo", 1, "Attack1", alive)
				.Rule("attackCombo", 2, "Attack2", alive).Rule("attackCombo", 3, "Attack3", alive)
				.Rule("isAttack", false, "Idle", "Attack1", "Attack2", "Attack3", "JumpAttack")
				.Rule("jumpCount", 1, "Jump", alive).Rule("jumpCount", 2, "Jump2", alive)
				.Rule("isJump", false, "Idle", "Jump", "Jump2", "JumpAttack")
				.Rule("isWalk", true, "Walk", "Idle").Rule("isWalk", false, "Idle", "Walk"));
			GamePlayer player = go.AddComponent<GamePlayer>();
			player.playerId = id;
			go.AddComponent<Debuff>();
			player.character = Child(go, "character");
			// Placed 70 ahead of the body and inactive at first; the AnimatedActive added below
			// switches it on only inside each attack state's window.
			player.attackPoint = Child(go, "attackPoint", 70f, 0f, false);
			Attack(player.attackPoint, "PlayerAttack", 140f, 150f, 0f, 0f, false);
			player.shieldEffect = Child(go, "shieldEffect", 0f, 0f, false);
			player.shockwavePrefab = shockwave;
			player.stoneObjectPrefab = stones;
			Shadow(go, body, player.character);
			// Added after Anim because AnimatedActive reads the Animator on this same object every
			// frame.
			Strike(go, player.attackPoint, "Attack1", "Attack2", "Attack3", "JumpAttack", "Skill1");
			// Fill runs last, once all named members are set.
			Placeholders.Fill(go);
			return go;
		}

		/// <summary>
		/// The states every enemy has; a boss adds its Skill, Skill1 and Skill2 states.
		/// </summary>
		static AnimatorController EnemyStates()
		{
			// isAttack and isSkill may also leave Skill2, a state that only bosses add. SkillIndex
			// chains Skill to Skill1 and Skill1 to Skill2.
			return new AnimatorController("Idle").State("Idle", 1f, true).State("Walk", 0.6f, true).State("Attack", 0.8f)
				.State("Blow", 0.3f).State("Death", 0.5f, true)
				.Rule("isDeath", true, "Death")
				.Rule("isWalk", true, "Walk", "Idle").Rule("isWalk", false, "Idle", "Walk")
				.Rule("isAttack", null, "Attack", "Idle", "Walk", "Blow", "Skill2")
				.Rule("isBlow", null, "Blow", "Idle", "Walk")
				.Rule("isSkill", null, "Skill", "Idle", "Walk", "Blow", "Skill2")
				.Rule("SkillIndex", 1, "Skill1", "Skill").Rule("SkillIndex", 2, "Skill2", "Skill1");
		}

		/// <summary>
		/// Builds and registers one enemy prefab. Bosses get bigger boxes and skill settings, and
		/// extra runs last to set per-type fields.
		/// </summary>
		static void Enemy(int id, Type type, EnemyBase.Personality personality, float attack_range, float guard_range, GameObject gauge,
			AnimatorController controller, Action<EnemyBase> extra, params string[] strikes)
		{
			bool boss = personality == EnemyBase.Personality.BOSS;
			GameObject go = Prefab("Enemy_" + id);
			// A boss body is 160 by 260; any other enemy is 100 by 180.
			PhysicsObject body = Body(go, boss ? 160f : 100f, boss ? 260f : 180f, 1f, 0.2f, true);
			Anim(go, controller);
			// type must derive from EnemyBase, or this cast throws.
			EnemyBase enemy = (EnemyBase)go.AddComponent(type);
			enemy.monsterId = id;
			enemy.personality = personality;
			enemy.attackRange = attack_range;
			enemy.guardRange = guard_range;
			enemy.hpGaugePrefab = gauge;
			enemy.character = Child(go, "character");
			// Active from the start only when no strikes are given, because then no AnimatedActive
			// exists to switch it. Such an attack point gets a bare AttackInfo with no tag and no
			// collider.
			enemy.attackPoint = Child(go, "attackPoint", boss ? 100f : 70f, 0f, strikes.Length == 0);
			if(strikes.Length > 0)
			{
				// A boss hit box is 200 by 200, placed 100 ahead; other enemies get 140 by 150,
				// placed 70 ahead.
				Attack(enemy.attackPoint, "EnemyAttack", boss ? 200f : 140f, boss ? 200f : 150f, 5f, 5f, false);
				Strike(go, enemy.attackPoint, strikes);
			}
			else
				enemy.attackPoint.AddComponent<AttackInfo>();
			if(boss)
			{
				// Every boss shares a skill range of 800, a cool time of 5 and a stun resistance
				// of 50.
				enemy.enableSkillAttack = true;
				enemy.skillRange = 800f;
				enemy.skillCollTime = 5f;
				enemy.stunResistance = 50f;
			}
			Shadow(go, body, enemy.character);
			if(extra != null)
				extra(enemy);
			Placeholders.Fill(go);
			// For example, id 30101 is stored as "Prefabs/Enemy/Enemy_30101".
			UnityHost.RegisterPrefab("Prefabs/Enemy/Enemy_" + id, go);
		}

		/// <summary>
		/// Inside GameParts this method hides the lobby file's two-argument Child, so every child
		/// built here is placed at x, y and given its active state.
		/// </summary>
		static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			go.transform.localPosition = new Vector3(x, y, 0f);
			go.SetActive(active);
			return go;
		}

		static GameObject Prefab(string name, string tag = "Untagged")
		{
			GameObject go = UnityHost.NewPrefab(name);
			go.tag = tag;
			return go;
		}

		static Animator Anim(GameObject go, AnimatorController controller)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		/// <summary>
		/// The collider always takes the given size, a Rigidbody2D is added only when asked for,
		/// and mass is fixed at 1.
		/// </summary>
		static PhysicsObject Body(GameObject go, float width, float height, float gravity, float resistance, bool rigidbody,
			float bounciness = 0f, float friction = 0f)
		{
			go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
			if(rigidbody)
				go.AddComponent<Rigidbody2D>();
			PhysicsObject body = go.AddComponent<PhysicsObject>();
			body.mass = 1f;
			body.gravity = gravity;
			body.resistance = resistance;
			body.bounciness = bounciness;
			body.friction = friction;
			body.groundYPos = Ground;
			return body;
		}

		/// <summary>
		/// An existing BoxCollider2D is kept as it is, so width and height apply only when the
		/// object has none.
		/// </summary>
		static AttackInfo Attack(GameObject go, string tag, float width, float height, float knock_back, float critical, bool disposable)
		{
			go.tag = tag;
			if(go.GetComponent<BoxCollider2D>() == null)
				go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
			AttackInfo info = go.AddComponent<AttackInfo>();
			info.knockBack = knock_back;
			info.critical = critical;
			info.disposable = disposable;
			return info;
		}

		/// <summary>
		/// The AnimatedActive goes on the object that holds the Animator, not on the attack point,
		/// because it looks up the Animator on its own object.
		/// </summary>
		static void Strike(GameObject go, GameObject attack_point, params string[] states)
		{
			AnimatedActive strike = go.AddComponent<AnimatedActive>();
			strike.target = attack_point;
			strike.states = states;
		}

		static void Shadow(GameObject go, PhysicsObject body, GameObject host)
		{
			ShadowObject shadow = Child(go, "shadow").AddComponent<ShadowObject>();
			shadow.gameObject.AddComponent<SpriteRenderer>();
			shadow.physicsObject = body;
			shadow.host = host.transform;
		}

		static DestroyObject Lifetime(GameObject go, DestroyObject.DestroyType type, float time)
		{
			DestroyObject destroy = go.AddComponent<DestroyObject>();
			destroy.destroyType = type;
			destroy.destroyTime = time;
			return destroy;
		}

		/// <summary>
		/// Fades through DecreseHP toward the same color at alpha 0, timed rather than tied to an
		/// animation.
		/// </summary>
		static GameObject NumberText(string name, Color color, GameObject digit)
		{
			GameObject go = Prefab(name);
			// A 40 by 40 body with half gravity and no Rigidbody2D.
			Body(go, 40f, 40f, 0.5f, 0.1f, false);
			GraphicNumberText text = go.AddComponent<GraphicNumberText>();
			text.graphicNumberPrefab = digit;
			text.color = color;
			DecreseHP destroy = go.AddComponent<DecreseHP>();
			destroy.destroyType = DestroyObject.DestroyType.TIME;
			destroy.color = new Color(color.r, color.g, color.b, 0f);
			return go;
		}

		/// <summary>
		/// A one-second Play clip; the object is removed through its animation.
		/// </summary>
		static GameObject Effect(string name)
		{
			GameObject go = Prefab(name);
			go.AddComponent<SpriteRenderer>();
			Anim(go, new AnimatorController("Play").State("Play", 1f));
			Lifetime(go, DestroyObject.DestroyType.ANI, 1f);
			return go;
		}

		static GameObject Particle(string name, float duration)
		{
			GameObject go = Prefab(name);
			go.AddComponent<ParticleSystem>().duration = duration;
			go.AddComponent<Renderer>();
			go.AddComponent<Particle2DObject>();
			return go;
		}

		/// <summary>
		/// Bounciness 1.3 and friction 1, and the stone is removed 1.5 after it spawns.
		/// </summary>
		static GameObject Stone(string name)
		{
			GameObject go = Prefab(name);
			Body(go, 30f, 30f, 1f, 0.1f, false, 1.3f, 1f);
			go.AddComponent<SpriteRenderer>();
			Lifetime(go, DestroyObject.DestroyType.TIME, 1.5f);
			return go;
		}

		/// <summary>
		/// Tagged DropItemObject, with bounciness 1.4 and friction 1.
		/// </summary>
		static GameObject Drop(string name, ItemType type, float active_time)
		{
			GameObject go = Prefab(name, "DropItemObject");
			Body(go, 40f, 40f, 1f, 0.1f, false, 1.4f, 1f);
			go.AddComponent<SpriteRenderer>();
			DropItemObject drop = go.AddComponent<DropItemObject>();
			drop.itemType = type;
			drop.activeTime = active_time;
			return go;
		}

		/// <summary>
		/// Disposable enemy attacks that move at the given speed and are removed through the SCREEN
		/// lifetime type.
		/// </summary>
		static GameObject Missile(string name, float speed, float width, float height)
		{
			GameObject go = Prefab(name);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<MoveObject>().speed = speed;
			Attack(go, "EnemyAttack", width, height, 5f, 5f, true);
			Lifetime(go, DestroyObject.DestroyType.SCREEN, 1f);
			return go;
		}
	}
}

/// <summary>
/// Stands in for the attack clips' curves that switch an attack point on: the target is active only while
/// the animator plays one of the states, between normalized times 0.2 and 0.8 of each pass
/// ("State:from:to" gives a state its own window).
/// </summary>
public class AnimatedActive : MonoBehaviour
{
	public GameObject target;
	/// <summary>
	/// Each entry is a state name, optionally followed by ":from:to".
	/// </summary>
	public string[] states = new string[0];

	void LateUpdate()
	{
		// Only layer 0 is read, and the Animator must sit on this same object.
		AnimatorStateInfo info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		// A looping state keeps only the fraction of its current pass, so 2.3 becomes 0.3. A
		// one-shot keeps the raw value, so once past 1 it stays outside any window that ends at or
		// below 1.
		float t = info.loop ? info.normalizedTime % 1f : info.normalizedTime;
		bool on = false;
		foreach(string state in states)
		{
			string[] s = state.Split(':');
			// The invariant culture makes "0.8" parse the same under any locale. "Skill2:0:0.8"
			// gives a window of 0 to 0.8, while "Attack" alone gets 0.2 to 0.8.
			float from = s.Length > 1 ? float.Parse(s[1], CultureInfo.InvariantCulture) : 0.2f;
			float to = s.Length > 2 ? float.Parse(s[2], CultureInfo.InvariantCulture) : 0.8f;
			// Both ends are inclusive, and any one matching entry turns the target on.
			on |= info.IsName(s[0]) && t >= from && t <= to;
		}
		// SetActive is called only when the wanted state differs from the current one.
		if(target.activeSelf != on)
			target.SetActive(on);
	}
}

