/*
 * Shows the current player's character sheet and lets the player spend stat points on five primary
 * stats, then keep the spend, undo it, or buy a full reset with jewelry. When the dialog opens,
 * Enable copies the player's stat points, derived stats and primary stats into the _old* snapshot
 * fields. The add buttons then change the live UserInfo data directly, and Update draws each stat
 * as its snapshot value plus a cyan "+difference" for the pending spend. Save persists the data
 * and retakes the snapshot, Restore copies the snapshot back, and closing the dialog runs Restore,
 * so an unsaved spend is dropped. Pressing equipment, artifact or stat icons shows a tooltip from
 * whichever UI manager the loaded scene uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterDlg : UIDialogBase
{
    /// <summary>
    /// Enable instantiates these into equipSlot[0..4] in the order helmet, armor, pants, shoes,
    /// weapon, and OnEquipIconDown uses the same slot order.
    /// </summary>
    public GameObject helmetIconPrefab;
    public GameObject armorIconPrefab;
    public GameObject pantsIconPrefab;
    public GameObject shoesIconPrefab;
    public GameObject weaponIconPrefab;

    /// <summary>
    /// Needs at least five entries, indexed 0 for helmet through 4 for weapon; they serve both as
    /// icon parents and as tooltip anchors.
    /// </summary>
    public GameObject[] equipSlot;

    /// <summary>
    /// Each slot is refreshed with SetSlot when the dialog opens; the same index selects the entry
    /// in the player's equipArtifactDataArray in OnArtifactSlotDown.
    /// </summary>
    public UIArtifactSlot[] artifactSlot;

    /// <summary>
    /// Tooltip anchors for OnStatIconDown; indices 0 to 4 have description text.
    /// </summary>
    public GameObject[] statIconBtn;

    public Button addVitButton;
    public Button addStrButton;
    public Button addDexButton;
    public Button addConButton;
    public Button addIntButton;

    public Button restoreButton;
    public Button resetButton;
    public Button saveButton;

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
    public Text statPointText;
    public Text vitText;
    public Text strText;
    public Text dexText;
    public Text conText;
    public Text intText;
    public Text resetPriceText;

    /// <summary>
    /// Stat point count at the last open, save or reset; comparing it with the live count is how
    /// the dialog decides whether an unsaved spend exists.
    /// </summary>
    ProtectInt _oldStatPoint;

    /// <summary>
    /// Derived stats at the last snapshot; Update shows these as the base value and shows the live
    /// value minus them as the pending gain.
    /// </summary>
    ProtectFloat _oldAtk;
    ProtectFloat _oldDef;
    ProtectFloat _oldCrt;
    ProtectFloat _oldHp;
    ProtectFloat _oldMp;
    ProtectFloat _oldSp;

    /// <summary>
    /// Primary stats at the last snapshot; OnRestoreBtnClick copies these back into the player
    /// data.
    /// </summary>
    ProtectFloat _oldVit;
    ProtectFloat _oldStr;
    ProtectFloat _oldDex;
    ProtectFloat _oldCon;
    ProtectFloat _oldInt;

    /// <summary>
    /// Icons created by the last Enable, in slot order, kept so that the next Enable can destroy
    /// them.
    /// </summary>
    GameObject[] _equipIcon = new GameObject[5];
    /// <summary>
    /// Creates the snapshot holders once, before Enable, Save or Reset can write to them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        _oldStatPoint = new ProtectInt("uicd.osp");

        _oldAtk = new ProtectFloat("uicd.oatk");
        _oldDef = new ProtectFloat("uicd.odef");
        _oldCrt = new ProtectFloat("uicd.ocrt");
        _oldHp = new ProtectFloat("uicd.ohp");
        _oldMp = new ProtectFloat("uicd.omp");
        _oldSp = new ProtectFloat("uicd.osp");

        _oldVit = new ProtectFloat("uicd.ovit");
        _oldStr = new ProtectFloat("uicd.ostr");
        _oldDex = new ProtectFloat("uicd.odex");
        _oldCon = new ProtectFloat("uicd.ocon");
        _oldInt = new ProtectFloat("uicd.oint");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {
        // Every button state and text is rebuilt each frame from the live player data and the
        // snapshot, so the click handlers only need to change data.
        base.Update();
        
        PlayerTable.PlayerData pd = Main.I.playerTable.list.dic[Main.I.playerId];
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        // The reset price grows by 5 jewelry per earlier reset: with 0 resets it is 10, with 2
        // resets it is 20. need_stat_point is the point count a reset hands back, 5 per level
        // above 1, so level 11 gives 50.
        int jewelry = 10 + 5 * ud.statResetCount.value;
        int need_stat_point = (ud.level.value - 1) * 5;

        // Add buttons need at least one unspent point. Restore and Save are enabled only while the
        // live point count differs from the snapshot, that is, while something has been spent
        // since the last snapshot.
        bool add_interactable = (ud.statPoint.value > 0) ? true : false;
        bool btn_interactable = (_oldStatPoint.value != ud.statPoint.value) ? true : false;
        // Reset needs enough jewelry and a snapshot point count below need_stat_point, so it stays
        // disabled while the saved count already equals the level's full allotment.
        bool reset_interactable = (UserInfo.I.jewelry.value >= jewelry && _oldStatPoint.value < need_stat_point) ? true : false;

        //버튼 활성화 체크;
        addVitButton.interactable = add_interactable;
        addStrButton.interactable = add_interactable;
        addDexButton.interactable = add_interactable;
        addConButton.interactable = add_interactable;
        addIntButton.interactable = add_interactable;

        restoreButton.interactable = btn_interactable;
        resetButton.interactable = reset_interactable;
        saveButton.interactable = btn_interactable;

        //게이지;
        expGauge.fillAmount = (float)ud.exp.value / (float)ud.maxExp.value;

        //돈;
        goldCountText.text = UserInfo.I.gold.value.ToString("#,##0");
        jewelryCountText.text = UserInfo.I.jewelry.value.ToString("#,##0");

        //--------------------------------------------------------------------------------------------//
        atkText.text = _oldAtk.value.ToString("#,##0.##");

        if (_oldAtk.value != ud.attack.value)
        {
            atkText.text += "<color=cyan> +" + (ud.attack.value - _oldAtk.value).ToString("#,##0.##") + "</color>";
        }
        defText.text = _oldDef.value.ToString("#,##0.##");

        if (_oldDef.value != ud.defence.value)
        {
            defText.text += "<color=cyan> +" + (ud.defence.value - _oldDef.value).ToString("#,##0.##") + "</color>";
        }
        // The percent sign is added to the base value only, not to the cyan difference.
        crtText.text = _oldCrt.value.ToString("#,##0.##") + "%";

        if (_oldCrt.value != ud.critical.value)
        {
            crtText.text += "<color=cyan> +" + (ud.critical.value - _oldCrt.value).ToString("#,##0.##") + "</color>";
        }
        //HP
        hpText.text = _oldHp.value.ToString("#,##0");

        // HP, MP and SP are compared against the player's maximum values, not the current ones.
        if (_oldHp.value != ud.maxHp.value)
        {
            hpText.text += "<color=cyan> +" + (ud.maxHp.value - _oldHp.value).ToString("#,##0") + "</color>";
        }
        //MP
        mpText.text = _oldMp.value.ToString("#,##0");

        if (_oldMp.value != ud.maxMp.value)
        {
            mpText.text += "<color=cyan> +" + (ud.maxMp.value - _oldMp.value).ToString("#,##0") + "</color>";
        }
        //SP
        spText.text = _oldSp.value.ToString("#,##0");

        if (_oldSp.value != ud.maxSp.value)
        {
            spText.text += "<color=cyan> +" + (ud.maxSp.value - _oldSp.value).ToString("#,##0") + "</color>";
        }
        //--------------------------------------------------------------------------------------------//
        hpPotionText.text = ud.hpPotion.value.ToString("#,##0");
        mpPotionText.text = ud.mpPotion.value.ToString("#,##0");

        levelText.text = ud.level.value.ToString("#,##0");

        // At or above the table's maxLevel the experience text becomes MAX; the gauge above is
        // still filled from exp and maxExp.
        if (ud.level.value < pd.maxLevel.value)
        {
            expText.text = ud.exp.value.ToString("#,##0") + "/" + ud.maxExp.value.ToString("#,##0");
        }
        else
        {
            expText.text = "MAX";
        }

        statPointText.text = "Stat Point : " + ud.statPoint.value.ToString("#,##0");

        // Primary stats use the same snapshot-plus-difference pattern; here the difference comes
        // from add button clicks since the last snapshot.
        vitText.text = _oldVit.value.ToString("#,##0");

        if (_oldVit.value != ud.vitality.value)
        {
            vitText.text += "<color=cyan> +" + (ud.vitality.value - _oldVit.value).ToString("#,##0") + "</color>";
        }
        strText.text = _oldStr.value.ToString("#,##0");

        if (_oldStr.value != ud.strength.value)
        {
            strText.text += "<color=cyan> +" + (ud.strength.value - _oldStr.value).ToString("#,##0") + "</color>";
        }
        dexText.text = _oldDex.value.ToString("#,##0");

        if (_oldDex.value != ud.dexterity.value)
        {
            dexText.text += "<color=cyan> +" + (ud.dexterity.value - _oldDex.value).ToString("#,##0") + "</color>";
        }
        conText.text = _oldCon.value.ToString("#,##0");

        if (_oldCon.value != ud.constitution.value)
        {
            conText.text += "<color=cyan> +" + (ud.constitution.value - _oldCon.value).ToString("#,##0") + "</color>";
        }
        intText.text = _oldInt.value.ToString("#,##0");

        if (_oldInt.value != ud.intelligence.value)
        {
            intText.text += "<color=cyan> +" + (ud.intelligence.value - _oldInt.value).ToString("#,##0") + "</color>";
        }
        // This is the same price that OnResetBtnClick and StatReset compute.
        resetPriceText.text = jewelry.ToString("#,##0");
    }
    /// <summary>
    /// Spends one point on vitality in the live data without saving. The guard is needed because
    /// button states are only refreshed in Update. SetValue is called after the change, and Update
    /// then compares derived values such as ud.attack against the snapshot.
    /// </summary>
    public void OnAddVitBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (ud.statPoint.value <= 0)
        {
            return;
        }
        ud.statPoint.value--;
        ud.vitality.value++;
        ud.SetValue();
    }
    /// <summary>
    /// Same as OnAddVitBtnClick, for strength.
    /// </summary>
    public void OnAddStrBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (ud.statPoint.value <= 0)
        {
            return;
        }
        ud.statPoint.value--;
        ud.strength.value++;
        ud.SetValue();
    }
    /// <summary>
    /// Same as OnAddVitBtnClick, for dexterity.
    /// </summary>
    public void OnAddDexBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (ud.statPoint.value <= 0)
        {
            return;
        }
        ud.statPoint.value--;
        ud.dexterity.value++;
        ud.SetValue();
    }
    /// <summary>
    /// Same as OnAddVitBtnClick, for constitution.
    /// </summary>
    public void OnAddConBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (ud.statPoint.value <= 0)
        {
            return;
        }
        ud.statPoint.value--;
        ud.constitution.value++;
        ud.SetValue();
    }
    /// <summary>
    /// Same as OnAddVitBtnClick, for intelligence.
    /// </summary>
    public void OnAddIntBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (ud.statPoint.value <= 0)
        {
            return;
        }
        ud.statPoint.value--;
        ud.intelligence.value++;
        ud.SetValue();
    }
    /// <summary>
    /// Undoes unsaved spending by copying the snapshot's stat points and primary stats back; it
    /// does nothing when the point count already matches the snapshot. Derived stats are not copied
    /// back directly, and SetValue is called afterwards instead. Nothing is saved here.
    /// </summary>
    public void OnRestoreBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];


        if (_oldStatPoint.value == ud.statPoint.value)
        {
            return;
        }
        ud.statPoint.value = _oldStatPoint.value;
        ud.vitality.value = _oldVit.value;
        ud.strength.value = _oldStr.value;
        ud.dexterity.value = _oldDex.value;
        ud.constitution.value = _oldCon.value;
        ud.intelligence.value = _oldInt.value;
        ud.SetValue();

    }
    /// <summary>
    /// Applies the same price check as Update and returns when the saved point count equals the
    /// level allotment. Otherwise it opens the message box with text 1010000 and StatReset as its
    /// callback; the reset itself happens only in StatReset.
    /// </summary>
    public void OnResetBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        int jewelry = 10 + 5 * ud.statResetCount.value;
        int need_stat_point = (ud.level.value - 1) * 5;

        if (UserInfo.I.jewelry.value < jewelry || _oldStatPoint.value == need_stat_point)
        {
            return;
        }
        MainUIManager.I.messageBoxDlg.Enable(true, Main.I.textTable.list.dic[1010000].text, StatReset);
    }
    /// <summary>
    /// The price is computed before statResetCount is incremented, so the amount charged matches
    /// the displayed price: with one earlier reset, 15 is charged and the next reset then shows 20.
    /// Primary stats return to the player table's base values and all of the level's points become
    /// unspent, which also discards any unsaved spend.
    /// </summary>
    void StatReset()
    {
        PlayerTable.PlayerData pd = Main.I.playerTable.list.dic[Main.I.playerId];
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];


        int jewelry = 10 + 5 * ud.statResetCount.value;
        int need_stat_point = (ud.level.value - 1) * 5;

        ud.statPoint.value = need_stat_point;
        ud.statResetCount.value++;
        ud.vitality.value = pd.vitality.value;
        ud.strength.value = pd.strength.value;
        ud.dexterity.value = pd.dexterity.value;
        ud.constitution.value = pd.constitution.value;
        ud.intelligence.value = pd.intelligence.value;
        ud.SetValue();

        // Deducted after the stat change and before SaveData is called, so the save covers both
        // the jewelry and the stats.
        UserInfo.I.jewelry.value -= jewelry;
        UserInfo.I.SaveData();

        // Retaking the snapshot after saving means Update shows no cyan differences and Save and
        // Restore become disabled.
        _oldStatPoint.value = ud.statPoint.value;

        _oldAtk.value = ud.attack.value;
        _oldDef.value = ud.defence.value;
        _oldCrt.value = ud.critical.value;
        _oldHp.value = ud.maxHp.value;
        _oldMp.value = ud.maxMp.value;
        _oldSp.value = ud.maxSp.value;

        _oldVit.value = ud.vitality.value;
        _oldStr.value = ud.strength.value;
        _oldDex.value = ud.dexterity.value;
        _oldCon.value = ud.constitution.value;
        _oldInt.value = ud.intelligence.value;

        SoundManager.I.PlaySound("FX_Alive");

    }
    /// <summary>
    /// Persists the live data only when points have been spent since the snapshot. It then moves
    /// the snapshot to the live values, so they become the new base and closing the dialog no
    /// longer reverts them.
    /// </summary>
    public void OnSaveBtnClick()
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

        if (_oldStatPoint.value == ud.statPoint.value)
        {
            return;
        }

        UserInfo.I.SaveData();

        _oldStatPoint.value = ud.statPoint.value;

        _oldAtk.value = ud.attack.value;
        _oldDef.value = ud.defence.value;
        _oldCrt.value = ud.critical.value;
        _oldHp.value = ud.maxHp.value;
        _oldMp.value = ud.maxMp.value;
        _oldSp.value = ud.maxSp.value;

        _oldVit.value = ud.vitality.value;
        _oldStr.value = ud.strength.value;
        _oldDex.value = ud.dexterity.value;
        _oldCon.value = ud.constitution.value;
        _oldInt.value = ud.intelligence.value;

        SoundManager.I.PlaySound("FX_LevelUp");
    }
    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }

    /// <summary>
    /// equip_type must be Helmet, Armor, Pants, Shoes or Weapon. Each case picks the player table's
    /// equipment id, the matching equipSlot and the owned upgrade level, and that level selects the
    /// value row used in the tooltip.
    /// </summary>
    public void OnEquipIconDown(string equip_type)
    {
        PlayerTable.PlayerData pd = Main.I.playerTable.list.dic[Main.I.playerId];
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];
        
        UITooltipWindow tw = null;
        EquipTable.EquipData equip = null;
        Vector3 pos = Vector3.zero;
        int equip_level = 1;

        // The tooltip window lives under GameUIManager in the scene named Game and under
        // MainUIManager elsewhere; every tooltip handler below repeats this choice.
        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        switch (equip_type)
        {
            case "Helmet":
                {
                    equip = Main.I.equipTable.list.dic[pd.helmetId];
                    pos = equipSlot[0].transform.position;
                    equip_level = ud.helmetLevel.value;
                }
                break;
            case "Armor":
                {
                    equip = Main.I.equipTable.list.dic[pd.armorId];
                    pos = equipSlot[1].transform.position;
                    equip_level = ud.armorLevel.value;
                }
                break;
            case "Pants":
                {
                    equip = Main.I.equipTable.list.dic[pd.pantsId];
                    pos = equipSlot[2].transform.position;
                    equip_level = ud.pantsLevel.value;
                }
                break;
            case "Shoes":
                {
                    equip = Main.I.equipTable.list.dic[pd.shoesId];
                    pos = equipSlot[3].transform.position;
                    equip_level = ud.shoesLevel.value;
                }
                break;
            case "Weapon":
                {
                    equip = Main.I.equipTable.list.dic[pd.weaponId];
                    pos = equipSlot[4].transform.position;
                    equip_level = ud.weaponLevel.value;
                }
                break;
            default: break;
        }
        // The tooltip is anchored 30 units above the slot.
        pos += new Vector3(0f, 30f, 0f);

        string des = GetEquipDescription(equip, equip_level);

        tw.Enable(true, pos, des, 300f, 0f, UITooltipWindow.Type.TOP);
    }
    /// <summary>
    /// Builds "name Lv.N" followed by a blank line, then up to two stat lines taken from the
    /// valueList row for level_. A line is left out when its type is NONE or its value at that
    /// level is 0. The stat name comes from text id 1000000 + type - 1, so a type whose enum value
    /// is 3 reads text 1000002. Critical values get a percent sign.
    /// </summary>
    string GetEquipDescription(EquipTable.EquipData equip_data, int level_)
    {
        string des = string.Empty;

        des = Main.I.textTable.list.dic[equip_data.nameId].text + " Lv." + level_.ToString("#,##0") + "\n\n";

        if (equip_data.value1Type != StatType2.NONE
            && equip_data.valueList.dic[level_].value1.value != 0f)
        {
            // Values keep up to two decimals with thousands separators, so 1234.5 shows as
            // 1,234.5.
            des += Main.I.textTable.list.dic[1000000 + (int)equip_data.value1Type - 1].text + " +" + equip_data.valueList.dic[level_].value1.value.ToString("#,##0.##"); ;
            if (equip_data.value1Type == StatType2.CRT)
            {
                des += "%";
            }
        }
        if (equip_data.value2Type != StatType2.NONE
            && equip_data.valueList.dic[level_].value2.value != 0f)
        {
            // When the first stat line was left out, this newline adds an extra empty line after
            // the header.
            des += "\n";
            des += Main.I.textTable.list.dic[1000000 + (int)equip_data.value2Type - 1].text + " +" + equip_data.valueList.dic[level_].value2.value.ToString("#,##0.##"); ;
            if (equip_data.value2Type == StatType2.CRT)
            {
                des += "%";
            }
        }
        return des;
    }
    /// <summary>
    /// Hides the tooltip opened by OnEquipIconDown; the pointer-up handlers for artifact and stat
    /// icons do the same.
    /// </summary>
    public void OnEquipIconUp()
    {
        UITooltipWindow tw = null;

        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        tw.Enable(false);
    }
    /// <summary>
    /// slot_index indexes both artifactSlot and the player's equipArtifactDataArray.
    /// </summary>
    public void OnArtifactSlotDown(int slot_index)
    {
        UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];
        UserInfo.EquipArtifactData ead = ud.equipArtifactDataArray[slot_index];

        UITooltipWindow tw = null;
        string des = string.Empty;

        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        Vector3 pos = artifactSlot[slot_index].transform.position + new Vector3(0f, 30f, 0f);

        // Locked slots 2 and 3 show text 1010001 with [V] replaced by 10 or 20; any other locked
        // slot shows no tooltip.
        if (!ead.unlock)
        {
            if (slot_index == 2)
            {
                des = Main.I.textTable.list.dic[1010001].text.Replace("[V]", "10");
            }
            else if (slot_index == 3)
            {
                des = Main.I.textTable.list.dic[1010001].text.Replace("[V]", "20");
            }
            else
            {
                return;
            }
        }
        else
        {
            // An unlocked slot with artifact id 0 holds nothing and shows no tooltip.
            if (ead.artifactId == 0)
            {
                return;
            }
            ArtifactTable.ArtifactData ad = Main.I.artifactTable.list.dic[ead.artifactId];

            // Shows the name, a blank line, then the description with [V] and [P] replaced by the
            // artifact's value and percent.
            des = Main.I.textTable.list.dic[ad.nameId].text + "\n\n" 
                + Main.I.textTable.list.dic[ad.descriptionId].text.Replace("[V]", ad.value.value.ToString()).Replace("[P]", ad.percent.value.ToString());
        }
        tw.Enable(true, pos, des, 300f, 0f, UITooltipWindow.Type.TOP);
    }
    public void OnArtifactSlotUp()
    {
        UITooltipWindow tw = null;

        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        tw.Enable(false);
    }
    /// <summary>
    /// Icon indices 0 to 4 map to text ids 1010002 to 1010006. Any other index that statIconBtn
    /// holds leaves the description empty but still opens the window.
    /// </summary>
    public void OnStatIconDown(int icon_index)
    {
        UITooltipWindow tw = null;
        string des = string.Empty;

        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        Vector3 pos = statIconBtn[icon_index].transform.position + new Vector3(0f, 30f, 0f);

        switch (icon_index)
        {
            case 0:
                {
                    des = Main.I.textTable.list.dic[1010002].text;
                }
                break;
            case 1:
                {
                    des = Main.I.textTable.list.dic[1010003].text;
                }
                break;
            case 2:
                {
                    des = Main.I.textTable.list.dic[1010004].text;
                }
                break;
            case 3:
                {
                    des = Main.I.textTable.list.dic[1010005].text;
                }
                break;
            case 4:
                {
                    des = Main.I.textTable.list.dic[1010006].text;
                }
                break;
        }
        tw.Enable(true, pos, des, 300f, 0f, UITooltipWindow.Type.TOP);
    }
    public void OnStatIconUp()
    {
        UITooltipWindow tw = null;

        if (Application.loadedLevelName.Equals("Game"))
        {
            tw = GameUIManager.I.tooltipWindow;
        }
        else
        {
            tw = MainUIManager.I.tooltipWindow;
        }
        if (tw == null)
        {
            return;
        }
        tw.Enable(false);
    }
    
    /// <summary>
    /// On open, it replaces the equipment icons, refreshes the artifact slots and takes the
    /// snapshot that Update, Save and Restore compare against. On close, it runs OnRestoreBtnClick,
    /// so any spending not kept with Save is undone.
    /// </summary>
    public override void Enable(bool enable_)
    {
        base.Enable(enable_);

        if (enable)
        {
            UserInfo.PlayerData ud = UserInfo.I.playerDataList.dic[Main.I.playerId];

            GameObject go = null;
            RectTransform rt = null;

            // A fresh icon is instantiated under each slot every time the dialog opens, in place
            // of the previous one.
            for (int i = 0; i < _equipIcon.Length; i++)
            {
                Destroy(_equipIcon[i]);
            }

            go = Instantiate(helmetIconPrefab);
            _equipIcon[0] = go;
            rt = go.GetComponent<RectTransform>();
            rt.SetParent(equipSlot[0].transform);
            // Reset after re-parenting so that the icon sits at its anchors inside the slot at
            // unit scale.
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = Vector3.one;
            // The owned upgrade level selects the icon image.
            go.GetComponent<SingleImage>().SetImage(ud.helmetLevel.value);

            go = Instantiate(armorIconPrefab);
            _equipIcon[1] = go;
            rt = go.GetComponent<RectTransform>();
            rt.SetParent(equipSlot[1].transform);
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = Vector3.one;
            go.GetComponent<SingleImage>().SetImage(ud.armorLevel.value);

            go = Instantiate(pantsIconPrefab);
            _equipIcon[2] = go;
            rt = go.GetComponent<RectTransform>();
            rt.SetParent(equipSlot[2].transform);
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = Vector3.one;
            go.GetComponent<SingleImage>().SetImage(ud.pantsLevel.value);

            go = Instantiate(shoesIconPrefab);
            _equipIcon[3] = go;
            rt = go.GetComponent<RectTransform>();
            rt.SetParent(equipSlot[3].transform);
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = Vector3.one;
            go.GetComponent<SingleImage>().SetImage(ud.shoesLevel.value);

            go = Instantiate(weaponIconPrefab);
            _equipIcon[4] = go;
            rt = go.GetComponent<RectTransform>();
            rt.SetParent(equipSlot[4].transform);
            rt.anchoredPosition3D = Vector3.zero;
            rt.localScale = Vector3.one;
            go.GetComponent<SingleImage>().SetImage(ud.weaponLevel.value);

            for (int i = 0; i < artifactSlot.Length; i++)
            {
                artifactSlot[i].SetSlot();
            }
            // Every difference that Update shows is measured from this snapshot.
            _oldStatPoint.value = ud.statPoint.value;

            _oldAtk.value = ud.attack.value;
            _oldDef.value = ud.defence.value;
            _oldCrt.value = ud.critical.value;
            _oldHp.value = ud.maxHp.value;
            _oldMp.value = ud.maxMp.value;
            _oldSp.value = ud.maxSp.value;

            _oldVit.value = ud.vitality.value;
            _oldStr.value = ud.strength.value;
            _oldDex.value = ud.dexterity.value;
            _oldCon.value = ud.constitution.value;
            _oldInt.value = ud.intelligence.value;
        }
        else
        {
            // Closing discards unsaved spending.
            OnRestoreBtnClick();
        }
    }
    /// <summary>
    /// Plays the open sound and, in the Game scene, pauses play while the dialog is shown;
    /// DisableEndEvent resumes it.
    /// </summary>
    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");

        if(Application.loadedLevelName.Equals("Game"))
        {
            GameManager.I.Pause(true);
        }
    }
    protected override void DisableStartEvent()
    {
        base.DisableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");
    }
    /// <summary>
    /// Resumes play at the end of closing, pairing with the pause in EnableStartEvent.
    /// </summary>
    protected override void DisableEndEvent()
    {
        base.DisableEndEvent();
        
        if(Application.loadedLevelName.Equals("Game"))
        {
            GameManager.I.Pause(false);
        }
    }
}
