/*
 * Drives the title and lobby scenes through typed commands the way a player would, then checks the
 * game's singletons, widget texts and saved prefs. Most tests first seed PlayerPrefs with keys the
 * save reads, global ones such as ui.pi.gd and per-hero ones starting with hero id 10001. Lobby
 * then loads Title and moves on to Main, and Ok, Do and Refused run clicks, toggles and key
 * presses. UnityHost.Reset followed by another Lobby stands for quitting and starting again, so
 * only saved values survive it.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the title and the lobby (JOBS.md 1-13): the example's scenes, the typed commands.
/// </summary>
public class LobbyJobTests : GameTest
{
	/// <summary>
	/// Typed into the open command console and entered.
	/// </summary>
	static void Enter(params string[] commands)
	{
		// Each command is typed into the field named inputField and confirmed with its own click,
		// so every line goes through the console's enter handler. Callers open the console first
		// with commandButton.onClick.
		foreach(string command in commands)
			Ok("type inputField " + command, "click commandDlg.OnEnterBtnClick");
	}

	/// <summary>
	/// Prefs must be seeded before Lobby, because Main loads the save when it is first built. Save
	/// flushes them to the per-test prefs file.
	/// </summary>
	static void Prefs(params (string key, int value)[] pairs)
	{
		foreach((string key, int value) in pairs)
			PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The name must resolve to an object that carries a Text component.
	/// </summary>
	static string Text(string name) => Program.Find(name).GetComponent<Text>().text;

	/// <summary>
	/// Assertions compare against the text table rather than fixed wording, so they hold in any
	/// language.
	/// </summary>
	static string T(int id) => Main.I.textTable.list.dic[id].text;

	/// <summary>
	/// activeInHierarchy is false when any parent is inactive, unlike activeSelf, so it tracks what
	/// is actually on screen.
	/// </summary>
	static bool Shown(Component c) => c.gameObject.activeInHierarchy;

	[Fact]
	public void Job01_TitleByLanguageSignsInStartsAndQuits()
	{
		// The environment is process-wide, so LANG is restored in finally to keep the last locale
		// set here from reaching other tests.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			// Each locale reloads Title; the English case expects an empty title text.
			foreach((string l, string title) in new[] { ("ko_KR.UTF-8", "강해져서 돌아와라!!!"), ("ja_JP.UTF-8", "強くなって戻って来い!!!"), ("en_US.UTF-8", "") })
			{
				Environment.SetEnvironmentVariable("LANG", l);
				UnityHost.LoadScene("Title");
				Assert.Equal(title, GameObject.Find("titleText").GetComponent<Text>().text);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
		Title screen = GameObject.Find("Title").GetComponent<Title>();
		// A short wait lets the silent sign-in attempt finish; the banner is loaded but kept
		// hidden on the title.
		Ok("wait 0.1");
		Assert.True(Shown(screen.googleLoginButton));   // the silent sign-in failed
		Assert.True(GoogleMobileAdsManager.I.bannerView.loaded);
		Assert.False(GoogleMobileAdsManager.I.bannerView.shown);
		Ok("click Title.OnGoogleLoginBtnClick");
		Assert.False(Shown(screen.googleLoginButton));
		Assert.True(Social.localUser.authenticated);
		Ok("click Title.StartGame");
		Assert.True(screen.LoadingBar.activeSelf);
		Assert.Equal("Main", Application.loadedLevelName);

		UnityHost.LoadScene("Title");
		// Escape on the title quits at once. The gold pref then reads 0 rather than the -1
		// default, which shows the save ran on the way out.
		Ok("key Escape");
		Assert.True(UnityHost.quit);
		UnityHost.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt("ui.pi.gd", -1));   // saved on the way out
	}

	[Fact]
	public void Job02_TablesLoadAndProgressComesBackOnTheNextStart()
	{
		Lobby();
		// With no prefs the hero id is 10001, the id the per-hero pref keys in these tests start
		// with.
		Assert.Equal(10001, Main.I.playerId);
		Main main = Main.I;
		Assert.All(new int[] { main.settingTable.list.list.Count, main.textTable.list.list.Count, main.levelTable.list.list.Count,
			main.stageTable.list.list.Count, main.artifactTable.list.list.Count, main.equipTable.list.list.Count,
			main.monsterTable.list.list.Count, main.playerTable.list.list.Count }, count => Assert.True(count > 0));

		// commandButton.onClick opens the console that Enter types into.
		Ok("click MainUIManager.OnOptionBtnClick", "toggle bgmToggle off", "click optionDlg.OnCloseBtnClick", "click commandButton.onClick");
		// The console saves, which writes the option too.
		Enter("set gold -5000", "set hp potion -9");
		// Reset then Lobby acts as a fresh start, so only saved values can pass these checks.
		UnityHost.Reset();
		Lobby();
		Assert.Equal(5000, UserInfo.I.gold.value);
		Assert.Equal(9, Hero.hpPotion.value);
		Assert.Equal(0, Main.I.optionData.bgmOn);
		// Program.Screen lists text widgets as name: value lines, and gold is shown with a
		// thousands separator.
		Assert.Contains("goldCountText: 5,000\n", Program.Screen());
	}

	[Fact]
	public void Job03_LobbyShowsMoneyMarksBannerAndExitDialog()
	{
		// Jewels use a global key and stat points a per-hero one; one unspent stat point lights
		// the character mark.
		Prefs(("ui.pi.jw", 56), ("10001:ui.pi.sp", 1));
		Lobby();
		MainUIManager ui = MainUIManager.I;
		Assert.Contains("goldCountText: 0\njewelryCountText: 56\n", Program.Screen());   // a new player has no gold
		Assert.True(ui.characterExclamationMark.enabled);
		Assert.False(ui.shopExclamationMark.enabled);
		// The shop mark is off until shopAdsTime reaches 300; a few frames later it turns on.
		Main.I.shopAdsTime = 300;
		Ok("wait 0.5");
		Assert.True(ui.shopExclamationMark.enabled);
		Assert.False(Shown(ui.googlePlayGameButton));   // not signed in
		Assert.True(GoogleMobileAdsManager.I.bannerView.shown);

		// Escape in the lobby opens the exit dialog instead of quitting. Resume closes it, while
		// Exit quits and saves.
		Ok("key Escape");
		Assert.True(Shown(ui.gameExitDlg));
		Ok("click gameExitDlg.OnResumeBtnClick");
		Assert.False(Shown(ui.gameExitDlg) || UnityHost.quit);
		Ok("key Escape", "click gameExitDlg.OnExitBtnClick");
		Assert.True(UnityHost.quit);
		UnityHost.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt("ui.pi.gd", -1));

		Lobby(signIn: true);
		Assert.True(Shown(MainUIManager.I.googlePlayGameButton));
	}

	[Fact]
	public void Job04_CharacterSpendsRestoresSavesAndResetsStatPoints()
	{
		// Level 5, 2 stat points and 12 jewels: enough for one reset at 10 jewels but not for a
		// second at 15.
		Prefs(("10001:ui.pi.lv", 5), ("10001:ui.pi.sp", 2), ("ui.pi.jw", 12));
		Lobby();
		UserInfo.PlayerData hero = Hero;
		Ok("click MainUIManager.OnCharacterBtnClick", "click characterDlg.OnAddVitBtnClick", "click characterDlg.OnAddStrBtnClick");
		// Both points are spent, so the dexterity button is disabled.
		Refused("click characterDlg.OnAddDexBtnClick");
		Assert.Equal((11f, 11f, 10f, 0), (hero.vitality.value, hero.strength.value, hero.dexterity.value, hero.statPoint.value));
		// Unsaved points show as cyan bonuses: one vitality adds 50 to 1,070 HP and one strength
		// adds 2 to 45 attack.
		Assert.Equal("1,070<color=cyan> +50</color>", Text("hpText"));
		Assert.Equal("45<color=cyan> +2</color>", Text("atkText"));
		Ok("click characterDlg.OnRestoreBtnClick");
		Assert.Equal((10f, 10f, 2, "1,070"), (hero.vitality.value, hero.strength.value, hero.statPoint.value, Text("hpText")));
		Ok("click characterDlg.OnAddVitBtnClick", "click characterDlg.OnSaveBtnClick");
		// Saving writes vitality 11 to the hero's prefs and folds the bonus into the shown HP:
		// 1,070 + 50 = 1,120.
		Assert.Equal((11f, "1,120"), (PlayerPrefs.GetFloat("10001:ui.pi.vit"), Text("hpText")));

		// Reset asks first. OK puts vitality back to 10, sets statPoint to 20 for this level 5
		// hero, and takes 10 jewels: 12 - 10 = 2.
		Ok("click characterDlg.OnResetBtnClick");
		Assert.Equal(T(1010000), Text("messageText"));
		Ok("click messageBoxDlg.OnOkBtnClick");
		Assert.Equal((10f, 20, 2), (hero.vitality.value, hero.statPoint.value, UserInfo.I.jewelry.value));
		Ok("click characterDlg.OnAddConBtnClick", "click characterDlg.OnSaveBtnClick");
		// With 2 jewels left the reset button is disabled, so no message box opens.
		Refused("click characterDlg.OnResetBtnClick");
		Assert.False(Shown(MainUIManager.I.messageBoxDlg));   // the next reset costs 15
		// One of the 20 points went to constitution and was saved.
		Assert.Equal(19, hero.statPoint.value);

		// Pressing an icon fills the tooltip. Equipment shows its name and level, the artifact
		// slot shows its table text with [V] replaced by 10, and a stat icon shows its
		// description.
		Ok("click characterDlg.OnEquipIconDown Helmet");
		Assert.StartsWith(T(1020000) + " Lv.1\n\n", Text("tooltipText"));
		Ok("click characterDlg.OnArtifactSlotDown 2");
		Assert.Equal(T(1010001).Replace("[V]", "10"), Text("tooltipText"));
		Ok("click characterDlg.OnStatIconDown 0");
		Assert.Equal(T(1010002), Text("tooltipText"));
	}

	[Fact]
	public void Job05_InventoryEquipsObtainedArtifactsAndRemovesThem()
	{
		// Obtained artifacts are stored as the string "True" under a key joining hero id and
		// artifact id with dots; 40004 is left out.
		foreach(int id in new[] { 40001, 40002, 40003 })
			PlayerPrefs.SetString("10001.ui.oad.obt." + id, "True");
		PlayerPrefs.Save();
		Lobby();
		UserInfo.EquipArtifactData[] slots = Hero.equipArtifactDataArray;
		Ok("click MainUIManager.OnInventoryBtnClick", "wait 0.1");
		// #3 is the fourth clone; its button is disabled, so no popup opens.
		Assert.Contains("not interactable", Do("click inventorySlot(Clone)#3.OnClick"));   // 40004 not obtained
		Assert.False(Shown(MainUIManager.I.inventoryDlg.inventoryPopupDlg));
		Ok("click inventorySlot(Clone).OnClick", "click inventoryPopupDlg.OnEquipBtnClick");
		// Equipping 40001 into the first slot raises the shown attack from 45 to 55.
		Assert.Equal((40001, "55"), (slots[0].artifactId, Text("atkText")));
		Assert.Contains("not interactable", Do("click inventorySlot(Clone).OnClick"));     // equipped
		Ok("click inventorySlot(Clone)#1.OnClick", "click inventoryPopupDlg.OnEquipBtnClick",
			"click inventorySlot(Clone)#2.OnClick", "click inventoryPopupDlg.OnEquipBtnClick");
		// The third artifact finds no open slot for this hero, so it stays unequipped and a
		// message box explains why.
		Assert.Equal(new[] { 40001, 40002, 0, 0 }, slots.Select(s => s.artifactId));   // slots 2 and 3 open at 10 and 20
		Assert.Equal(T(1010007), Text("messageText"));

		Ok("click messageBoxDlg.OnOkBtnClick", "click inventoryPopupDlg.OnCloseBtnClick",
			"click inventoryDlg.OnArtifactSlotDown 0", "click inventoryPopupDlg.OnRemoveBtnClick");
		// Removing slot 0 drops attack back to 45, leaves HP at 1,270, and saves slot 0 as 0 at
		// once.
		Assert.Equal((0, "45", "1,270"), (slots[0].artifactId, Text("atkText"), Text("hpText")));
		Assert.Equal(0, PlayerPrefs.GetInt("10001:ui.ead.aid0", -1));

		// The dialog is closed and reopened to check that reopening does not add icons.
		Ok("click inventoryDlg.OnCloseBtnClick", "click MainUIManager.OnInventoryBtnClick", "wait 0.1");
		Assert.All(MainUIManager.I.inventoryDlg.equipSlot, s => Assert.Equal(1, s.transform.childCount));   // one icon a slot, however often opened
	}

	[Fact]
	public void Job06_UpgradeSpendsGoldAndRaisesTheEquipmentLevel()
	{
		// 550 gold and helmet level 5, which the dialog treats as its maximum.
		Prefs(("ui.pi.gd", 550), ("10001:ui.pi.hl", 5));
		Lobby();
		UserInfo.PlayerData hero = Hero;
		// The helmet (first toggle) is at its max level.
		Ok("click MainUIManager.OnUpgradeBtnClick");
		Refused("click upgradeDlg.OnUpgradeBtnClick");
		Assert.Equal((550, 5, T(1020000) + " Lv.MAX"), (UserInfo.I.gold.value, hero.helmetLevel.value, Text("upgradeNameText")));
		// Toggle 4 picks the weapon at level 1, whose next level costs 200.
		Ok("toggle equipToggle4 on");
		Assert.Equal(("200", T(1020004) + " Lv.2"), (Text("upgradePriceText"), Text("upgradeNameText")));
		Ok("click upgradeDlg.OnUpgradeBtnClick");
		// 550 - 200 = 350 gold left; level 2 raises attack from 45 to 50, and the level is saved
		// under the per-hero wl key.
		Assert.Equal((350, 2, 50f), (UserInfo.I.gold.value, hero.weaponLevel.value, hero.attack.value));
		Assert.Equal(T(1020004) + " <color=#00FF00>Lv.2</color>", Text("upgradeText"));
		Assert.Equal(2, PlayerPrefs.GetInt("10001:ui.pi.wl"));

		Refused("click upgradeDlg.OnUpgradeBtnClick");   // Lv.2 costs 400
		Assert.Equal((350, 2), (UserInfo.I.gold.value, hero.weaponLevel.value));
		// With gold below the price the button itself is disabled, which is why the click reads as
		// refused.
		Assert.False(MainUIManager.I.upgradeDlg.upgradeButton.interactable);
	}

	[Fact]
	public void Job07_ShopSellsPotionsAndRewardsAWatchedAd()
	{
		Prefs(("ui.pi.jw", 10));
		Lobby();
		Ok("click MainUIManager.OnShopBtnClick", "click shopDlg.OnHpPotionBuyBtnClick", "click shopDlg.OnMpPotionBuyBtnClick");
		// The two buys leave 5 of the 10 jewels and raise each potion count from 3 to 4.
		Assert.Equal((5, 4, 4), (UserInfo.I.jewelry.value, Hero.hpPotion.value, Hero.mpPotion.value));

		int gold = UserInfo.I.gold.value;
		Main.I.shopAdsTime = 300;
		// The reward is random: either 80 to 120 gold in steps of 10 or 3 to 5 jewels, never both.
		// The message uses whichever text fits.
		Ok("wait 0.1", "click shopDlg.OnFreeGetMoneyBtnClick");
		int goldGain = UserInfo.I.gold.value - gold, jewelGain = UserInfo.I.jewelry.value - 5;
		Assert.True(goldGain >= 80 && goldGain <= 120 && goldGain % 10 == 0 && jewelGain == 0 || goldGain == 0 && jewelGain >= 3 && jewelGain <= 5);
		Assert.Equal(goldGain > 0 ? T(1010010).Replace("[V]", goldGain.ToString()) : T(1010011).Replace("[V]", jewelGain.ToString()), Text("messageText"));
		// The cooldown restarts at five minutes, and a frame may already have taken a second off.
		Assert.Contains(Text("adStateText"), new[] { "05:00", "04:59" });

		// ads off makes ads unavailable in the harness. The button is then disabled and shows No
		// AD, even with the timer ready.
		Ok("ads off", "click messageBoxDlg.OnOkBtnClick", "click shopDlg.OnCloseBtnClick", "click MainUIManager.OnShopBtnClick");
		Main.I.shopAdsTime = 300;
		Refused("click shopDlg.OnFreeGetMoneyBtnClick");
		Assert.Equal("<color=yellow>No AD</color>", Text("adStateText"));
		// Totals are unchanged since the watched ad.
		Assert.Equal((gold + goldGain, 5 + jewelGain), (UserInfo.I.gold.value, UserInfo.I.jewelry.value));
		Assert.False(Shown(MainUIManager.I.messageBoxDlg));
	}

	[Fact]
	public void Job08_OptionsSaveSoundSignInOpenHelpReviewAndShowVersion()
	{
		Lobby();
		UIOptionDlg option = MainUIManager.I.optionDlg;
		AudioSource source = SoundManager.I.audioSource;
		// Turning both toggles off stops the music.
		Ok("click MainUIManager.OnOptionBtnClick", "toggle bgmToggle off", "toggle fxSoundToggle off");
		Assert.False(source.isPlaying);
		int played = source.played.Count;
		Ok("toggle bgmToggle on");
		Assert.True(source.isPlaying);
		// Only the main theme is recorded; with effects off, the toggle makes no click sound.
		Assert.Equal(new[] { "BGM_Main" }, source.played.Skip(played));   // no click sound: effects are off
		// Both settings are already saved, as 1 and 0, without closing the dialog.
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("main.odt.bgm", -1), PlayerPrefs.GetInt("main.odt.fxsnd", -1)));

		// Signing in from the options hides login and shows logout and the lobby's Play Games
		// button; signing out reverses all four.
		Ok("click optionDlg.OnGooglePlayGameServiceLogin");
		Assert.Equal((true, false, true, true), (Social.localUser.authenticated, Shown(option.googleLoginButton),
			Shown(option.googleLogoutButton), Shown(MainUIManager.I.googlePlayGameButton)));
		Ok("click optionDlg.OnGooglePlayGameServiceLogout");
		Assert.Equal((false, true, false, false), (Social.localUser.authenticated, Shown(option.googleLoginButton),
			Shown(option.googleLogoutButton), Shown(MainUIManager.I.googlePlayGameButton)));

		Ok("click optionDlg.OnHelpBtnClick");
		Assert.True(Shown(MainUIManager.I.helpDlg));
		Ok("click helpDlg.OnCloseBtnClick");
		// Declining the review prompt opens no store page; accepting opens the store link.
		Assert.DoesNotContain("OpenURL", Do("click optionDlg.OnReviewBtnClick", "click messageBoxDlg.OnNoBtnClick"));
		Ok("click optionDlg.OnReviewBtnClick");
		Assert.Equal(T(1010009), Text("messageText"));
		Assert.Contains("OpenURL: market://details?id=com.zentatec.comebackstronger", Do("click messageBoxDlg.OnYesBtnClick"));
		Assert.Equal(Application.version, Text("versionText"));
	}

	[Fact]
	public void Job09_HelpPagesStopAtBothEnds()
	{
		Lobby();
		UIHelpDlg help = MainUIManager.I.helpDlg;
		// Help opens on page 1 with Previous disabled.
		Ok("click MainUIManager.OnOptionBtnClick", "click optionDlg.OnHelpBtnClick");
		Refused("click helpDlg.OnPrevBtnClick");
		Assert.Equal((1, false, true), (help.currentPage, help.prevButton.interactable, help.nextButton.interactable));
		Assert.Contains("Help page 1", Program.Screen());
		// Two Next presses reach page 3, the last page. There Next is disabled, the third page
		// toggle is on, and only that page's text is on screen.
		Ok("click helpDlg.OnNextBtnClick", "click helpDlg.OnNextBtnClick");
		Refused("click helpDlg.OnNextBtnClick");
		Assert.Equal((3, true, false, true), (help.currentPage, help.prevButton.interactable, help.nextButton.interactable, help.pageToggle[2].isOn));
		string screen = Program.Screen();
		Assert.Contains("Help page 3", screen);
		Assert.DoesNotContain("Help page 2", screen);
	}

	[Fact]
	public void Job10_WantedBoardStampsAClearedStagePaysOnceAndUnlocksTheNext()
	{
		// Both sub-stages of 90001 are cleared and its clear flag is set, so the first lobby start
		// plays the stamp.
		Prefs(("10001:ui.csd.ssc.90001.00", 1), ("10001:ui.csd.ssc.90001.01", 1), ("10001:ui.csd.scr.90001", 1));
		Lobby();
		UIBossWanted[] posters = MainUIManager.I.monsterList.GetComponentsInChildren<UIBossWanted>();
		// Input is off while the stamp plays, so poster clicks are refused until it ends.
		Assert.False(MainUIManager.I.eventSystem.activeSelf);   // held during the stamp
		Assert.Contains("not interactable", Do("click bossWanted2.OnClick"));
		Assert.Equal("1,000G", posters[0].goldText.text);
		// After a second the stamp ends. It pays 1,000 gold once, marks the poster 0G and
		// complete, and gives input back. The second poster unlocks and the third stays coming
		// soon.
		Ok("wait 1");
		Assert.Equal(1000, UserInfo.I.gold.value);
		Assert.Equal(T(1010008).Replace("[V]", "1,000"), Text("messageText"));
		Assert.Equal(("0G", true, true), (posters[0].goldText.text, posters[0].completeImage.enabled, MainUIManager.I.eventSystem.activeSelf));
		Assert.Equal((true, false), (posters[1].button.interactable, posters[1].lockImage.enabled));
		Assert.Equal((false, true), (posters[2].button.interactable, posters[2].comingSoonImage.enabled));

		// A second start plays no stamp and pays nothing, because the payout was saved.
		UnityHost.Reset();
		Lobby();
		Ok("wait 2");
		Assert.Equal(1000, UserInfo.I.gold.value);
		Assert.False(Shown(MainUIManager.I.messageBoxDlg));
		Assert.False(Shown(MainUIManager.I.monsterList.completeEffect));   // shown only while stamping
	}

	[Fact]
	public void Job11_BattleDialogPicksTheSubStageAndOpensTheGame()
	{
		Lobby();
		UIBattleDlg battle = MainUIManager.I.battleDlg;
		// With nothing cleared, the first poster lists sub-stage 1-1 and the boss stage, shows no
		// check marks, and 1-1 is selected.
		Ok("click bossWanted1.OnClick", "wait 0.1");
		Assert.Equal(("1,000G", 30101), (battle.goldText.text, battle.bossImage.currentId));
		Assert.All(battle.checkIconArray, c => Assert.False(c.activeSelf));
		Assert.Equal(new[] { "Stage 1-1", "Boss Stage" }, battle.stageButtonList.Select(b => b.nameText.text));
		Assert.Contains("not interactable", Do("toggle stageButton(Clone)#1 on"));   // the boss stage waits for 1-1
		Assert.True(battle.stageButtonList[0].toggle.isOn);

		// What a played stage leaves: sub-stage 1-1 cleared, its second artifact obtained.
		Hero.ClearStage(90001, 0);
		// ClearStage marks sub-stage 0 of 90001 cleared; the artifact flag is set directly on the
		// obtained list.
		Hero.obtainArtifactDataList.dic[40002].obtain = true;
		// Closing and reopening rebuilds the dialog from the changed data.
		Ok("click battleDlg.OnCloseBtnClick", "wait 0.1", "click bossWanted1.OnClick", "wait 0.1");
		// Only the second check icon lights, matching 40002, and only 1-1 shows its cleared mark.
		Assert.Equal(new[] { false, true, false }, battle.checkIconArray.Select(c => c.activeSelf));
		Assert.Equal(new[] { true, false }, battle.stageButtonList.Select(b => b.checkIcon.enabled));
		Assert.True(battle.stageButtonList[1].toggle.isOn);   // the next one is preselected
		// Do is used instead of Ok so the scene load's output goes unchecked. The battle loads
		// Game with stage 90001 and the preselected sub-stage index 1.
		Do("click battleDlg.OnBattleBtnClick");
		Assert.Equal(("Game", 90001, 1), (Application.loadedLevelName, Main.I.playStageId, Main.I.playSubStageIndex));
	}

	[Fact]
	public void Job12_GooglePlayViewsOpenOnlyWhenSignedIn()
	{
		Lobby(signIn: true);
		UIGooglePlayGamePopupDlg popup = MainUIManager.I.googlePlayGamePopupDlg;
		Ok("click MainUIManager.OnGooglePlayGameBtnClick", "click googlePlayGamePopupDlg.OnAchievementBtnClick",
			"click googlePlayGamePopupDlg.OnLeaderboardBtnClick");
		// opened records each view in the order shown, with the leaderboard id as configured.
		Assert.Equal(new[] { "Achievements", "Leaderboard YOUR_LEADERBOARD_ID" }, PlayGamesPlatform.Instance.opened);

		// After sign-out the still-open popup's achievement button opens nothing, and the lobby
		// button refuses to reopen the popup, so the count stays 2.
		Ok("click MainUIManager.OnOptionBtnClick", "click optionDlg.OnGooglePlayGameServiceLogout", "click optionDlg.OnCloseBtnClick",
			"click googlePlayGamePopupDlg.OnAchievementBtnClick", "click googlePlayGamePopupDlg.OnCloseBtnClick");
		Refused("click MainUIManager.OnGooglePlayGameBtnClick");
		Assert.Equal(2, PlayGamesPlatform.Instance.opened.Count);
		Assert.False(Shown(popup));
	}

	[Fact]
	public void Job13_CommandConsoleRunsEachCommandAndIgnoresOneWithoutValue()
	{
		// Level 3, 77 gold and 66 jewels are the values a command without an argument must leave
		// alone.
		Prefs(("10001:ui.pi.lv", 3), ("ui.pi.gd", 77), ("ui.pi.jw", 66));
		Lobby();
		UserInfo.PlayerData hero = Hero;
		UIBossWanted[] posters = MainUIManager.I.monsterList.GetComponentsInChildren<UIBossWanted>();
		AudioSource source = SoundManager.I.audioSource;
		Ok("click commandButton.onClick");
		int played = source.played.Count;
		// A command given without a dash value is ignored: no value changes, no flag turns on and
		// no sound plays.
		Enter("set gold", "set jewelry", "set hp potion", "set mp potion", "set invincibility", "set slayer", "stage open", "artifact open");
		Assert.Equal(played, source.played.Count);
		Assert.Equal((77, 66, 3, 3), (UserInfo.I.gold.value, UserInfo.I.jewelry.value, hero.hpPotion.value, hero.mpPotion.value));
		Assert.False(UICommandDlg.invincibility || UICommandDlg.slayer || UICommandDlg.allStageOpen || UICommandDlg.allArtifactOpen);

		// With dash values every command applies: the four flags list themselves in statText, and
		// gold and HP potions are saved at once.
		Enter("set gold -5000", "set jewelry -7", "set hp potion -9", "set mp potion -8",
			"set invincibility -on", "set slayer -on", "stage open -on", "artifact open -on");
		Assert.Equal((5000, 7, 9, 8), (UserInfo.I.gold.value, UserInfo.I.jewelry.value, hero.hpPotion.value, hero.mpPotion.value));
		Assert.Equal((5000, 9), (PlayerPrefs.GetInt("ui.pi.gd"), PlayerPrefs.GetInt("10001:ui.pi.hpt")));
		Assert.Equal("무적 모드\n학살 모드\n모든 스테이지 오픈\n모든 아티펙트 오픈\n", Text("statText"));
		Assert.Equal((true, false), (posters[1].button.interactable, posters[2].button.interactable));   // 90003 is coming soon

		// Level 3 needs 70 exp. reset hero returns the hero to level 1 with 30 max exp, 1,070 max
		// HP and 3 potions, and saves the potion count.
		Assert.Equal(70, hero.maxExp.value);
		Enter("reset hero");
		Assert.Equal((3, 3), (hero.hpPotion.value, PlayerPrefs.GetInt("10001:ui.pi.hpt")));
		Assert.Equal((1, 30, 1070f), (hero.level.value, hero.maxExp.value, hero.maxHp.value));
		// reset game quits and clears the save, so after Reset the gold key reads as the -1
		// default.
		Enter("reset game");
		Assert.True(UnityHost.quit);
		UnityHost.Reset();
		Assert.Equal(-1, PlayerPrefs.GetInt("ui.pi.gd", -1));
	}
}
