// The example host: the lobby scene (Main) and the prefabs its dialogs instantiate, made of the game's own components.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The lobby's three stages, in unlock order.
	/// </summary>
	static readonly int[] StageIds = { 90001, 90002, 90003 };
	/// <summary>
	/// Boss ids that key the boss portrait image lists.
	/// </summary>
	static readonly int[] BossIds = { 30101, 30105, 30103 };
	/// <summary>
	/// Twenty artifact ids, also used by GameParts for the artifact drop's sprite list.
	/// </summary>
	static readonly int[] ArtifactIds = { 40001, 40002, 40003, 40004, 40005, 40006, 40007, 40008, 40009, 40010,
		40011, 40012, 40013, 40014, 40015, 40016, 40017, 40018, 40019, 40020 };
	/// <summary>
	/// Equipment levels 1 to 5, which key every equipment icon's image list.
	/// </summary>
	static readonly int[] EquipLevels = { 1, 2, 3, 4, 5 };

	/// <summary>
	/// Builds the lobby in order: shared icon prefabs, the UI tree, Placeholders.Fill, and only
	/// then the wiring that needs the filled members.
	/// </summary>
	static void BuildMain()
	{
		Camera();
		Sound("BGM_Main");
		new GameObject("MainManager").AddComponent<MainManager>();

		// Made once and shared by the wanted posters, the inventory, and the character and battle
		// dialogs.
		GameObject artifactIcon = UnityHost.NewPrefab("artifactIcon");
		ArtifactIcon(artifactIcon);
		GameObject[] equipIcons = { EquipIcon("helmetIcon"), EquipIcon("armorIcon"), EquipIcon("pantsIcon"), EquipIcon("shoesIcon"), EquipIcon("weaponIcon") };

		GameObject root = new GameObject("MainUIManager");
		MainUIManager ui = root.AddComponent<MainUIManager>();

		UIMonsterList monsterList = Child(root, "monsterList").AddComponent<UIMonsterList>();
		ui.monsterList = monsterList;
		monsterList.wantedScrollRect = Scroll(monsterList.gameObject, "wantedScrollRect");
		for(int i = 0; i < StageIds.Length; i++)
		{
			UIBossWanted wanted = Child(monsterList.wantedScrollRect.content.gameObject, "bossWanted" + (i + 1)).AddComponent<UIBossWanted>();
			wanted.stageId = StageIds[i];
			// Each stage is unlocked by the one before it, and the first has 0; for example, 90003
			// waits on 90002.
			wanted.unlockStageId = i == 0 ? 0 : StageIds[i - 1];
			wanted.button = wanted.gameObject.AddComponent<Button>();
			wanted.artifactIconPrefab = artifactIcon;
			wanted.artifactSlotArray = Slots(wanted.gameObject, "artifactSlotArray", 3);
			wanted.checkIconArray = new GameObject[3];
			// Each poster's boss image holds an entry for all three boss ids.
			wanted.bossImage = Icon(wanted.gameObject, "bossImage", BossIds);
		}

		UICharacterDlg character = Dialog<UICharacterDlg>(root, "characterDlg");
		ui.characterDlg = character;
		character.helmetIconPrefab = equipIcons[0];
		character.armorIconPrefab = equipIcons[1];
		character.pantsIconPrefab = equipIcons[2];
		character.shoesIconPrefab = equipIcons[3];
		character.weaponIconPrefab = equipIcons[4];
		character.equipSlot = new GameObject[5];
		character.statIconBtn = new GameObject[5];
		character.artifactSlot = ArtifactSlots(character.gameObject, artifactIcon);

		UIInventoryDlg inventory = Dialog<UIInventoryDlg>(root, "inventoryDlg");
		ui.inventoryDlg = inventory;
		inventory.helmetIconPrefab = equipIcons[0];
		inventory.armorIconPrefab = equipIcons[1];
		inventory.pantsIconPrefab = equipIcons[2];
		inventory.shoesIconPrefab = equipIcons[3];
		inventory.weaponIconPrefab = equipIcons[4];
		// The slot prefab gets a RectTransform, and its UIInventorySlot gets a Button.
		inventory.inventorySlotPrefab = UnityHost.NewPrefab("inventorySlot");
		inventory.inventorySlotPrefab.AddComponent<RectTransform>();
		UIInventorySlot slot = inventory.inventorySlotPrefab.AddComponent<UIInventorySlot>();
		slot.artifactIconPrefab = artifactIcon;
		slot.button = slot.gameObject.AddComponent<Button>();
		inventory.equipSlot = new GameObject[5];
		inventory.artifactSlot = ArtifactSlots(inventory.gameObject, artifactIcon);
		inventory.inventorySlotScrollRect = Scroll(inventory.gameObject, "inventorySlotScrollRect");
		// The popup sits inside the inventory dialog rather than under the root.
		inventory.inventoryPopupDlg = Dialog<UIInventoryPopupDlg>(inventory.gameObject, "inventoryPopupDlg");
		inventory.inventoryPopupDlg.artifactIcon = ArtifactIcon(Child(inventory.inventoryPopupDlg.gameObject, "artifactIcon"));

		UIUpgradeDlg upgrade = Dialog<UIUpgradeDlg>(root, "upgradeDlg");
		ui.upgradeDlg = upgrade;
		upgrade.helmetIcon = Icon(upgrade.gameObject, "helmetIcon", EquipLevels);
		upgrade.ArmorIcon = Icon(upgrade.gameObject, "ArmorIcon", EquipLevels);
		upgrade.PantsIcon = Icon(upgrade.gameObject, "PantsIcon", EquipLevels);
		upgrade.ShoesIcon = Icon(upgrade.gameObject, "ShoesIcon", EquipLevels);
		upgrade.WeaponIcon = Icon(upgrade.gameObject, "WeaponIcon", EquipLevels);
		upgrade.upgradePopupDlg = Dialog<UIUpgradePopupDlg>(upgrade.gameObject, "upgradePopupDlg");
		// The popup receives all five equipment icon prefabs as one array, in the order helmet,
		// armor, pants, shoes, weapon.
		upgrade.upgradePopupDlg.equipIconPrefab = equipIcons;

		// Created in the order they stack: a later dialog takes Escape first.
		ui.shopDlg = Dialog<UIShopDlg>(root, "shopDlg");
		ui.optionDlg = Dialog<UIOptionDlg>(root, "optionDlg");
		UIHelpDlg help = Dialog<UIHelpDlg>(root, "helpDlg");
		ui.helpDlg = help;
		help.page = new GameObject[3];
		help.pageToggle = new Toggle[3];

		// Its end event builds the stage buttons from the stage id Enable sets after base.Enable,
		// so this dialog opens through its zoom animation (one frame long) as in the editor.
		UIBattleDlg battle = Dialog<UIBattleDlg>(root, "battleDlg");
		ui.battleDlg = battle;
		battle.aniType = UIDialogBase.AniType.ZOOM;
		// Both clips last 0.01, firing their start event at 0 and their end event at 1. The zoomIn
		// and zoomOut rules name no value.
		battle.gameObject.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController("Idle")
			.State("zoomIn", 0.01f).Event("zoomIn", 0f, "EnableStartEvent").Event("zoomIn", 1f, "EnableEndEvent")
			.State("zoomOut", 0.01f).Event("zoomOut", 0f, "DisableStartEvent").Event("zoomOut", 1f, "DisableEndEvent")
			.Rule("zoomIn", null, "zoomIn").Rule("zoomOut", null, "zoomOut");
		battle.artifactIconPrefab = artifactIcon;
		battle.stageButtonPrefab = StageButton();
		battle.artifactSlotArray = Slots(battle.gameObject, "artifactSlotArray", 3);
		battle.checkIconArray = new GameObject[3];
		battle.stageListScrollRect = Scroll(battle.gameObject, "stageListScrollRect");
		// A ToggleGroup on the stage list content, for the stage buttons' toggles to join.
		battle.stageListScrollRect.content.gameObject.AddComponent<ToggleGroup>();
		battle.bossImage = Icon(battle.gameObject, "bossImage", BossIds);

		ui.googlePlayGamePopupDlg = Dialog<UIGooglePlayGamePopupDlg>(root, "googlePlayGamePopupDlg");
		ui.gameExitDlg = Dialog<UIGameExitDlg>(root, "gameExitDlg");
		ui.commandDlg = Dialog<UICommandDlg>(root, "commandDlg");
		ui.messageBoxDlg = Dialog<UIMessageBoxDlg>(root, "messageBoxDlg");

		// The lobby's button for the developer console, wired in the scene.
		Child(root, "commandButton").AddComponent<Button>().onClick.AddListener(() => ui.commandDlg.Enable(true));

		// Has to come before the wiring below, since equipToggle and the option toggles are not
		// assigned anywhere in this method.
		Placeholders.Fill(root);

		OptionAndHelp(ui.optionDlg, help);

		// Turned on before any listener exists, so this first selection does not call
		// OnEquipToggle.
		upgrade.equipToggle[0].isOn = true;
		ToggleGroup equipGroup = upgrade.gameObject.AddComponent<ToggleGroup>();
		for(int i = 0; i < upgrade.equipToggle.Length; i++)
		{
			// A copy made for each pass of the loop. Capturing i itself would leave every listener
			// calling OnEquipToggle with the loop's final value, equipToggle.Length.
			int index = i;
			upgrade.equipToggle[i].group = equipGroup;
			// The listener ignores the new value, so it runs on every change of the toggle, off as
			// well as on.
			upgrade.equipToggle[i].onValueChanged.AddListener(on => upgrade.OnEquipToggle(index));
		}
	}

	/// <summary>
	/// The option dialog's sound toggles wired to their handlers; the help pages' toggles in one group.
	/// </summary>
	static void OptionAndHelp(UIOptionDlg option, UIHelpDlg help)
	{
		// Both handlers take no argument, so the toggle's value is dropped.
		option.bgmToggle.onValueChanged.AddListener(on => option.OnBgmToggleValueChanged());
		option.fxSoundToggle.onValueChanged.AddListener(on => option.OnFxSoundToggleValueChanged());
		ToggleGroup pageGroup = help.gameObject.AddComponent<ToggleGroup>();
		for(int i = 0; i < help.page.Length; i++)
		{
			help.pageToggle[i].group = pageGroup;
			// Each help page gets a numbered label; index 0 reads "Help page 1".
			help.page[i].AddComponent<Text>().text = "Help page " + (i + 1);
		}
	}

	/// <summary>
	/// Unlike GameParts' version, this keeps the default position and leaves the child active.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>
	/// Dialogs start inactive. The component comes from Placeholders.Add and is cast to T.
	/// </summary>
	static T Dialog<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return (T)Placeholders.Add(go, typeof(T));
	}

	/// <summary>
	/// A SingleImage on its own Image, with one blank entry per id.
	/// </summary>
	static SingleImage Icon(GameObject parent, string name, int[] ids)
	{
		return Images(Child(parent, name), ids);
	}

	/// <summary>
	/// Looks up the Image on the same object after Placeholders.Add, then adds one blank ImageData
	/// per id.
	/// </summary>
	static SingleImage Images(GameObject go, int[] ids)
	{
		SingleImage single = (SingleImage)Placeholders.Add(go, typeof(SingleImage));
		single.image = go.GetComponent<Image>();
		foreach(int id in ids)
			single.imageList.Add(new SingleImage.ImageData { id = id });
		return single;
	}

	/// <summary>
	/// The UIArtifactIcon and its SingleImage share one object, with twenty image entries.
	/// </summary>
	static UIArtifactIcon ArtifactIcon(GameObject go)
	{
		UIArtifactIcon icon = go.AddComponent<UIArtifactIcon>();
		icon.icon = Images(go, ArtifactIds);
		return icon;
	}

	static GameObject EquipIcon(string name)
	{
		GameObject go = UnityHost.NewPrefab(name);
		Images(go, EquipLevels);
		return go;
	}

	static GameObject StageButton()
	{
		GameObject go = UnityHost.NewPrefab("stageButton");
		go.AddComponent<RectTransform>();
		UIStageButton button = go.AddComponent<UIStageButton>();
		button.toggle = go.AddComponent<Toggle>();
		// The stage image is keyed by three StageImageType values rather than by stage ids.
		button.stageImage = Icon(go, "stageImage", new[] { StageImageType.StagePortrait, StageImageType.BossStagePortrait, StageImageType.BossStageLock });
		Placeholders.Fill(go);
		return go;
	}

	static ScrollRect Scroll(GameObject parent, string name)
	{
		ScrollRect scroll = Child(parent, name).AddComponent<ScrollRect>();
		// content is a child RectTransform that serves as the parent of whatever the dialog lists.
		scroll.content = Child(scroll.gameObject, "content").AddComponent<RectTransform>();
		return scroll;
	}

	/// <summary>
	/// Slots the code places by anchoredPosition.
	/// </summary>
	static GameObject[] Slots(GameObject parent, string name, int count)
	{
		// Slots are named name0 to name(count-1); a count of 3 gives artifactSlotArray0 to
		// artifactSlotArray2.
		GameObject[] slots = new GameObject[count];
		for(int i = 0; i < count; i++)
		{
			slots[i] = Child(parent, name + i);
			slots[i].AddComponent<RectTransform>();
		}
		return slots;
	}

	static UIArtifactSlot[] ArtifactSlots(GameObject parent, GameObject artifactIcon)
	{
		// Always four slots, each holding its own index from 0 to 3.
		UIArtifactSlot[] slots = new UIArtifactSlot[4];
		for(int i = 0; i < slots.Length; i++)
		{
			slots[i] = Child(parent, "artifactSlot" + i).AddComponent<UIArtifactSlot>();
			slots[i].slotIndex = i;
			slots[i].artifactIconPrefab = artifactIcon;
		}
		return slots;
	}
}
