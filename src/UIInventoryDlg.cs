/*
 * Character inventory screen. Start builds one inventory slot per artifact table row, and Update
 * redraws the gauge, currency, stats, potions and level every frame from the current player's
 * saved data. Enable rebuilds the five equipment icons and refreshes all artifact slots. Pressing
 * an equipment icon shows a tooltip built by GetEquipDescription, and pressing an artifact slot
 * shows either a lock hint or the artifact popup. The equipment tooltip uses GameUIManager's
 * window in the "Game" scene and MainUIManager's otherwise, while the artifact slot handlers
 * always use MainUIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIInventoryDlg: UIDialogBase
{
    public GameObject helmetIconPrefab;
    public GameObject armorIconPrefab;
    public GameObject pantsIconPrefab;
    public GameObject shoesIconPrefab;
    public GameObject weaponIconPrefab;
    public GameObject inventorySlotPrefab;

    public UIInventoryPopupDlg inventoryPopupDlg;    
    
    /// <summary>
    /// Five equipment slots in the fixed order helmet, armor, pants, shoes, weapon; the icon code
    /// and OnEquipIconDown both rely on these indices.
    /// </summary>
    public GameObject[] equipSlot;
    /// <summary>
    /// Equipment artifact slots, indexed the same way as the player's equipArtifactDataArray.
    /// </summary>
    public UIArtifactSlot[] artifactSlot;

    public ScrollRect inventorySlotScrollRect;

    public Image expGauge;
    public Text goldCountText;
    public Text jewelryCountText;

    public Text atkText;
    public Text defText;
    public Text crtText;

    public Text hpText;
    public Text mpText;
    public Text spText;

    public Text hpPotionText;
    public Text mpPotionText;

    public Text levelText;
    public Text expText;

    [HideInInspector]
    public List<UIInventorySlot> inventorySlotList = new List<UIInventorySlot>();

    /// <summary>
    /// Icons currently placed in equipSlot, in the same order; they are replaced on each open.
    /// </summary>
    private GameObject[] _equipIcon = new GameObject[5];

	// Use this for initialization
	void Start()
    {
        // 아티펙트
        for (int i = 0; i < Main.I.artifactTable.list.list.Count; ++i)
        {
            var tableData = Main.I.artifactTable.list.list[i];

            // 인벤토리 아티펙트 슬롯
            GameObject inventorySlotPref = Instantiate(inventorySlotPrefab);
            RectTransform inventorySlotRtf = inventorySlotPref.GetComponent<RectTransform>();
            // Slots are appended under the scroll view content in table order.
            inventorySlotRtf.SetParent(inventorySlotScrollRect.content);

            UIInventorySlot uiInventorySlot = inventorySlotPref.GetComponent<UIInventorySlot>();
            // The slot is given the table row's index value, not the loop position.
            uiInventorySlot.slotIndex = tableData.index;
            inventorySlotList.Add(uiInventorySlot);
        }
    }

	protected override void Update()
    {
        base.Update();

        // 캐릭터 정보 갱신
        PlayerTable.PlayerData tableData = Main.I.playerTable.list.dic[Main.I.playerId];
        UserInfo.PlayerData userData = UserInfo.I.playerDataList.dic[Main.I.playerId];

        // The fill is exp divided by maxExp as a float, so 30 / 120 gives 0.25.
        expGauge.fillAmount = (float)userData.exp.value / userData.maxExp.value;
        // Counts use thousands separators, so 12345 shows as "12,345"; stats keep up to two
        // decimals, so 1234.5 shows as "1,234.5".
        goldCountText.text = UserInfo.I.gold.value.ToString("#,##0");
        jewelryCountText.text = UserInfo.I.jewelry.value.ToString("#,##0");

        atkText.text = userData.attack.value.ToString("#,##0.##");
        defText.text = userData.defence.value.ToString("#,##0.##");
        crtText.text = userData.critical.value.ToString("#,##0.##") + "%";

        hpText.text = userData.maxHp.value.ToString("#,##0");
        mpText.text = userData.maxMp.value.ToString("#,##0");
        spText.text = userData.maxSp.value.ToString("#,##0");

        hpPotionText.text = userData.hpPotion.value.ToString("#,##0");
        mpPotionText.text = userData.mpPotion.value.ToString("#,##0");

        levelText.text = userData.level.value.ToString("#,##0");

        // Below the table's maxLevel the text shows exp/maxExp; at or above it, it shows "MAX".
        if (userData.level.value < tableData.maxLevel.value)
        {
            expText.text = userData.exp.value.ToString("#,##0") + "/" + userData.maxExp.value.ToString("#,##0");
        }
        else
        {
            expText.text = "MAX";
        }
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }
    
    public void OnEquipIconDown(string equip_type)
    {
        UserInfo.PlayerData userPlayerData = UserInfo.I.playerDataList.dic[Main.I.playerId];
        PlayerTable.PlayerData playerTableData = Main.I.playerTable.list.dic[Main.I.playerId];

        UITooltipWindow window = null;

        // The tooltip window belongs to the game UI in the "Game" scene and to the main UI
        // otherwise; if it is null, nothing is shown.
        if (Application.loadedLevelName.Equals("Game"))
        {
             window = GameUIManager.I.tooltipWindow;
        }
        else
        {
            window = MainUIManager.I.tooltipWindow;
        }

        if (window == null)
            return;
        
        EquipTable.EquipData equipTableData = null;
        Vector3 pos = Vector3.zero;
        
        int level = 1;

        // equip_type names one of the five slots; each case picks that part's equipment row from
        // the player table, the slot position and the stored level.
        switch (equip_type)
        {
            case "Helmet":
                equipTableData = Main.I.equipTable.list.dic[playerTableData.helmetId];
                pos = equipSlot[0].transform.position;
                level = userPlayerData.helmetLevel.value;
                break;

            case "Armor":
                equipTableData = Main.I.equipTable.list.dic[playerTableData.armorId];
                pos = equipSlot[1].transform.position;
                level = userPlayerData.armorLevel.value;
                break;

            case "Pants":
                equipTableData = Main.I.equipTable.list.dic[playerTableData.pantsId];
                pos = equipSlot[2].transform.position;
                level = userPlayerData.pantsLevel.value;
                break;

            case "Shoes":
                equipTableData = Main.I.equipTable.list.dic[playerTableData.shoesId];
                pos = equipSlot[3].transform.position;
                level = userPlayerData.shoesLevel.value;
                break;

            case "Weapon":
                equipTableData = Main.I.equipTable.list.dic[playerTableData.weaponId];
                pos = equipSlot[4].transform.position;
                level = userPlayerData.weaponLevel.value;
                break;
        }

        // The tooltip is anchored 30 units above the slot.
        pos += new Vector3(0, 30, 0);
        string description = GetEquipDescription(equipTableData, level);
        window.Enable(true, pos, description, 300.0f, 0.0f, UITooltipWindow.Type.TOP);
    }

    /// <summary>
    /// Builds the tooltip text: the name and level, then up to two stat lines. A stat line appears
    /// only when its type is not 0 and its value at this level is not 0. The label's text id is
    /// 1000000 + type - 1, so a type with int value 3 uses text 1000002, and CRT values get a "%"
    /// suffix.
    /// </summary>
    string GetEquipDescription(EquipTable.EquipData equip_data, int level_)
    {
        string description = string.Empty;
        
        description = Main.I.textTable.list.dic[equip_data.nameId].text + " Lv." + level_.ToString("#,##0") + "\n\n";
        
        if((int)equip_data.value1Type != 0)
        {
            // valueList is keyed by level, so level_ must be present in it.
            if(equip_data.valueList.dic[level_].value1.value != 0)
            {
                description += Main.I.textTable.list.dic[(1000000 + (int)equip_data.value1Type - 1)].text + " +" + equip_data.valueList.dic[level_].value1.value.ToString("#,##0.##");
                if(equip_data.value1Type == StatType2.CRT)
                {
                    description += "%";
                }
            }
        }
        
        if((int)equip_data.value2Type != 0)
        {
            if (equip_data.valueList.dic[level_].value2.value != 0)
            {
                // The second stat is placed on its own line.
                description += "\n" + Main.I.textTable.list.dic[(1000000 + (int)equip_data.value2Type - 1)].text + " +" + equip_data.valueList.dic[level_].value2.value.ToString("#,##0.##");

                if (equip_data.value2Type == StatType2.CRT)
                {
                    description += "%";
                }
            }
        }

        return description;
    }

    public void OnEquipIconUp()
    {
        UITooltipWindow window = null;

        if (Application.loadedLevelName.Equals("Game"))
        {
             window = GameUIManager.I.tooltipWindow;
        }
        else
        {
            window = MainUIManager.I.tooltipWindow;
        }

        if (window == null)
            return;

        window.Enable(false);
    }

    public void OnArtifactSlotDown(int slot_index)
    {
        UserInfo.PlayerData playerData = UserInfo.I.playerDataList.dic[Main.I.playerId];

        UserInfo.EquipArtifactData artifactData = playerData.equipArtifactDataArray[slot_index];
        string desc = string.Empty;
        Vector3 pos = artifactSlot[slot_index].transform.position + new Vector3(0, 30, 0);

        // A locked slot shows a hint instead of the popup: slot 2 fills "[V]" in text 1010001 with
        // "10" and slot 3 with "20", while any other locked slot shows nothing.
        if (!artifactData.unlock)
        {
            if (slot_index == 2)
            {
                desc = Main.I.textTable.list.dic[1010001].text.Replace("[V]", "10");
            }
            else if (slot_index == 3)
            {
                desc = Main.I.textTable.list.dic[1010001].text.Replace("[V]", "20");
            }
            else
            {
                return;
            }

            MainUIManager.I.tooltipWindow.Enable(true, pos, desc, 300.0f, 0.0f, UITooltipWindow.Type.TOP);
            return;
        }

        // An unlocked slot opens the popup only when something is equipped, since artifactId 0
        // marks an empty slot.
        if (artifactData.artifactId != 0)
        {
            // Passes the equipment slot index, which the popup's remove button uses to clear this
            // slot.
            MainUIManager.I.inventoryDlg.inventoryPopupDlg.Enable(true, slot_index, artifactData.artifactId);
        }
    }

    public void OnArtifactSlotUp()
    {
        // Hides the main UI's tooltip, the same window OnArtifactSlotDown shows.
        MainUIManager.I.tooltipWindow.Enable((false));
    }

    public override void Enable(bool enable_)
	{ 
		base.Enable(enable_);
        
        if (enable)
        {
            UserInfo.PlayerData userData = UserInfo.I.playerDataList.dic[Main.I.playerId];

            // 장비 슬롯에 아이콘 붙이기
            GameObject icon;
            RectTransform iconRtf;

            // Equipment icons are created on every open and parented under the slots, in place of
            // the icons of the earlier open; the sprite is chosen by equipment level.
            for (int i = 0; i < _equipIcon.Length; i++)
            {
                Destroy(_equipIcon[i]);
            }

            // Each icon is parented to its slot at zero offset and unit scale.
            icon = Instantiate(helmetIconPrefab);
            _equipIcon[0] = icon;
            iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(equipSlot[0].transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(userData.helmetLevel.value);

            icon = Instantiate(armorIconPrefab);
            _equipIcon[1] = icon;
            iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(equipSlot[1].transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(userData.armorLevel.value);

            icon = Instantiate(pantsIconPrefab);
            _equipIcon[2] = icon;
            iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(equipSlot[2].transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(userData.pantsLevel.value);

            icon = Instantiate(shoesIconPrefab);
            _equipIcon[3] = icon;
            iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(equipSlot[3].transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(userData.shoesLevel.value);

            icon = Instantiate(weaponIconPrefab);
            _equipIcon[4] = icon;
            iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(equipSlot[4].transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(userData.weaponLevel.value);

            // Artifact slots are refreshed after the icons, so the whole screen matches the saved
            // data on open.
            UpdateSlot();
        }
	}

    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        // The chains sound plays at the start of both opening and closing.
        SoundManager.I.PlaySound("FX_Chains");
    }

    protected override void DisableStartEvent()
    {
        base.DisableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");
    }

    /// <summary>
    /// Refreshes every equipment artifact slot and every inventory slot; the popup calls this after
    /// equipping or removing.
    /// </summary>
    public void UpdateSlot()
    {
        for (int i = 0; i < artifactSlot.Length; ++i)
        {
            artifactSlot[i].SetSlot();
        }

        for (int i = 0; i < inventorySlotList.Count; ++i)
        {
            inventorySlotList[i].SetSlot();
        }
    }
}
