/*
 * Runs the equipment upgrade screen for the current player. Every frame, Update reads the selected
 * slot from equipToggle, looks up the equipped item and its level, and fills the name, stat, price
 * and resource labels. It enables the upgrade button only when the item is below its max level and
 * gold covers the price. OnUpgradeBtnClick repeats those lookups, raises the slot level, subtracts
 * the gold, refreshes the slot icons and saves, then opens upgradePopupDlg with the new level.
 * Enable also refreshes the icons each time the dialog is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeDlg : UIDialogBase
{
    public UIUpgradePopupDlg upgradePopupDlg;
    /// <summary>
    /// SetEquipLevel sets each icon's image from the player's level in the matching slot.
    /// </summary>
    public SingleImage helmetIcon, ArmorIcon, PantsIcon, ShoesIcon, WeaponIcon;
    public Button upgradeButton;
    public Text goldCountText, jewelryCountText;
    public Text atkText, defText, crtText,
        hpText, mpText, spText;
    public Text hpPotionText, mpPotionText;

    /// <summary>
    /// The slot order used throughout is 0 helmet, 1 armor, 2 pants, 3 shoes, 4 weapon. In Update
    /// the first toggle found on decides the slot.
    /// </summary>
    public Toggle[] equipToggle = new Toggle[5];

    public Text originalNameText, originalDescText, upgradeNameText, upgradeDescText, upgradePriceText;

    // Use this for initialization
    void Start()
    {

    }

    protected override void Update()
    {
        base.Update();

        // user is the per-player saved state (levels, stats, potions) keyed by Main.I.playerId,
        // while pl below is the player table row that gives the equipped item ids.
        var user = UserInfo.I.playerDataList.dic[Main.I.playerId];

        var pl = Main.I.playerTable.list.dic[Main.I.playerId];
        EquipTable.EquipData equip = null;

        // level and price keep these defaults unless a slot's toggle is on, and price stays 0 when
        // the item is already at max level.
        int level = 1;
        int price = 0;

        string original_name = string.Empty;
        string upgrade_name = string.Empty;

        if (equipToggle[0].isOn)//투구
        {
            equip = Main.I.equipTable.list.dic[pl.helmetId];
            level = user.helmetLevel.value;

            original_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + level;
            // Below max, the preview name shows the next level and the cost comes from levelTable
            // keyed by the current level. For example, a level 3 helmet costs the helmet value of
            // levelTable entry 3. At max, the preview name ends in Lv.MAX.
            if (level < equip.maxLevel.value)
            {
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + (level + 1);
                price = Main.I.levelTable.list.dic[level].helmet.value;
            }
            else
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv.MAX";
        }
        else if (equipToggle[1].isOn)//상의
        {
            equip = Main.I.equipTable.list.dic[pl.armorId];
            level = user.armorLevel.value;

            original_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + level;
            if (level < equip.maxLevel.value)
            {
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + (level + 1);
                price = Main.I.levelTable.list.dic[level].armor.value;
            }
            else
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv.MAX";
        }
        else if (equipToggle[2].isOn)
        {
            equip = Main.I.equipTable.list.dic[pl.pantsId];
            level = user.pantsLevel.value;

            original_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + level;
            if (level < equip.maxLevel.value)
            {
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + (level + 1);
                price = Main.I.levelTable.list.dic[level].pants.value;
            }
            else
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv.MAX";
        }
        else if (equipToggle[3].isOn)
        {
            equip = Main.I.equipTable.list.dic[pl.shoesId];
            level = user.shoesLevel.value;

            original_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + level;
            if (level < equip.maxLevel.value)
            {
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + (level + 1);
                price = Main.I.levelTable.list.dic[level].shoes.value;
            }
            else
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv.MAX";
        }
        else if (equipToggle[4].isOn)
        {
            equip = Main.I.equipTable.list.dic[pl.weaponId];
            level = user.weaponLevel.value;

            original_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + level;
            if (level < equip.maxLevel.value)
            {
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv." + (level + 1);
                price = Main.I.levelTable.list.dic[level].weapon.value;
            }
            else
                upgrade_name = Main.I.textTable.list.dic[equip.nameId].text + " Lv.MAX";
        }

        // With maxLevel 10, a level 10 item keeps the button disabled whatever the gold, while at
        // level 9 the button needs gold at least equal to the price.
        upgradeButton.interactable = level < equip.maxLevel.value && UserInfo.I.gold.value >= price ? true : false;

        goldCountText.text = UserInfo.I.gold.value.ToString("#,##0");
        jewelryCountText.text = UserInfo.I.jewelry.value.ToString("#,##0");

        atkText.text = user.attack.value.ToString("#,##0");
        defText.text = user.defence.value.ToString("#,##0");
        // Critical is shown with up to two decimals and a percent sign, unlike the whole-number
        // stats.
        crtText.text = user.critical.value.ToString("#,##0.##") + "%";
        hpText.text = user.maxHp.value.ToString("#,##0");
        mpText.text = user.maxMp.value.ToString("#,##0");
        spText.text = user.maxSp.value.ToString("#,##0");

        hpPotionText.text = user.hpPotion.value.ToString("#,##0");
        mpPotionText.text = user.mpPotion.value.ToString("#,##0");

        originalNameText.text = original_name;
        originalDescText.text = GetDescription(equip, level, false);

        upgradeNameText.text = upgrade_name;
        // Passing level + 1 with upgrade_ true makes GetDescription return its max-level text
        // instead of stats once the item cannot go higher.
        upgradeDescText.text = GetDescription(equip, level + 1, true);
        upgradePriceText.text = price.ToString("#,##0");
    }

    /// <summary>
    /// Builds the stat text for equip_data at level_. If upgrade_ is set and level_ is past
    /// maxLevel, it returns text entry 1010012. Otherwise it writes one line per stat whose type is
    /// not NONE and whose value at level_ is non-zero, up to two lines.
    /// </summary>
    string GetDescription(EquipTable.EquipData equip_data, int level_, bool upgrade_)
    {
        string description = string.Empty;

        if (upgrade_ && level_ > equip_data.maxLevel.value)
            description = Main.I.textTable.list.dic[1010012].text;
        else
        {
            if (equip_data.value1Type != StatType2.NONE && equip_data.valueList.dic[level_].value1.value != 0)
            {
                // Stat names are text entries at 1000000 plus the StatType2 value minus one, so a
                // type whose value is 3 reads entry 1000002.
                description += Main.I.textTable.list.dic[1000000 + (int)equip_data.value1Type - 1].text + " +" + equip_data.valueList.dic[level_].value1.value.ToString("#,##0.##");
                if (equip_data.value1Type == StatType2.CRT)
                    description += "%";
            }
            if (equip_data.value2Type != StatType2.NONE && equip_data.valueList.dic[level_].value2.value != 0)
            {
                // The second stat starts on its own line.
                description += "\n";
                description += Main.I.textTable.list.dic[1000000 + (int)equip_data.value2Type - 1].text + " +" + equip_data.valueList.dic[level_].value2.value.ToString("#,##0.##");
                if (equip_data.value2Type == StatType2.CRT)
                    description += "%";
            }
        }
        return description;
    }


    public void OnEquipToggle(int index_)
    {
        // The click sound plays only for the toggle that turned on, not for one turning off.
        if (equipToggle[index_].isOn)
            SoundManager.I.PlaySound("UI_ButtonClick");
    }

    public void OnUpgradeBtnClick()
    {
        // This repeats Update's lookups instead of relying on the button state, and each slot
        // block checks max level and gold again before changing anything.
        var user = UserInfo.I.playerDataList.dic[Main.I.playerId];

        var pl = Main.I.playerTable.list.dic[Main.I.playerId];

        EquipType type = EquipType.NONE;
        EquipTable.EquipData equip = null;

        int level = 1;
        int price = 0;

        if (equipToggle[0].isOn)//투구
        {
            type = EquipType.HELMET;
            equip = Main.I.equipTable.list.dic[pl.helmetId];
            level = user.helmetLevel.value;

            price = Main.I.levelTable.list.dic[level].helmet.value;

            // A failed check returns before this slot's level or gold changes and before anything
            // is saved.
            if (equip == null || level >= equip.maxLevel.value || UserInfo.I.gold.value < price)
                return;

            // level still holds the pre-upgrade value, so the popup below receives level + 1.
            user.helmetLevel.value++;

            UserInfo.I.gold.value -= price;
        }
        if (equipToggle[1].isOn)//상의
        {
            type = EquipType.ARMOR;
            equip = Main.I.equipTable.list.dic[pl.armorId];
            level = user.armorLevel.value;

            price = Main.I.levelTable.list.dic[level].armor.value;

            if (equip == null || level >= equip.maxLevel.value || UserInfo.I.gold.value < price)
                return;

            user.armorLevel.value++;

            UserInfo.I.gold.value -= price;
        }
        if (equipToggle[2].isOn)
        {
            type = EquipType.PANTS;
            equip = Main.I.equipTable.list.dic[pl.pantsId];
            level = user.pantsLevel.value;

            price = Main.I.levelTable.list.dic[level].pants.value;

            if (equip == null || level >= equip.maxLevel.value || UserInfo.I.gold.value < price)
                return;

            user.pantsLevel.value++;

            UserInfo.I.gold.value -= price;
        }
        if (equipToggle[3].isOn)
        {
            type = EquipType.SHOES;
            equip = Main.I.equipTable.list.dic[pl.shoesId];
            level = user.shoesLevel.value;

            price = Main.I.levelTable.list.dic[level].shoes.value;

            if (equip == null || level >= equip.maxLevel.value || UserInfo.I.gold.value < price)
                return;

            user.shoesLevel.value++;

            UserInfo.I.gold.value -= price;
        }
        if (equipToggle[4].isOn)
        {
            type = EquipType.WEAPON;
            equip = Main.I.equipTable.list.dic[pl.weaponId];
            level = user.weaponLevel.value;

            price = Main.I.levelTable.list.dic[level].weapon.value;

            if (equip == null || level >= equip.maxLevel.value || UserInfo.I.gold.value < price)
                return;

            user.weaponLevel.value++;

            UserInfo.I.gold.value -= price;
        }

        SetEquipLevel();

        // user.SetValue runs after the level increase and gold deduction and before SaveData
        // persists the data.
        user.SetValue();

        UserInfo.I.SaveData();

        // For a level 4 helmet, this opens the popup with HELMET, the helmet's id and level 5.
        upgradePopupDlg.Enable(true, type, equip.id, (level + 1));
        SoundManager.I.PlaySound("FX_LevelUp");
    }

    public void OnCloseBtnClick()
    {
        // This delegates to OnEscapeClick, so the close button and that handler behave the same.
        OnEscapeClick();
    }

    /// <summary>
    /// Sets each of the five slot icons from the player's current level in that slot.
    /// </summary>
    void SetEquipLevel()
    {
        var user = UserInfo.I.playerDataList.dic[Main.I.playerId];
        helmetIcon.SetImage(user.helmetLevel.value);
        ArmorIcon.SetImage(user.armorLevel.value);
        PantsIcon.SetImage(user.pantsLevel.value);
        ShoesIcon.SetImage(user.shoesLevel.value);
        WeaponIcon.SetImage(user.weaponLevel.value);
    }

    public override void Enable(bool enable_)
    {
        base.Enable(enable_);

        // enable is read after base.Enable, so the icons refresh only when the dialog is being
        // shown.
        if (enable == true)
        {
            SetEquipLevel();
        }
    }

    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        // Opening and closing both play the same chains sound.
        SoundManager.I.PlaySound("FX_Chains");
    }

    protected override void DisableStartEvent()
    {
        base.DisableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");
    }
}
