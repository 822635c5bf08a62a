using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one copy across scenes because Awake marks its GameObject with DontDestroyOnLoad, so
/// GetInstance keeps finding it by name.
/// </summary>
public class UserInfo : MonoBehaviour
{
    /// <summary>
    /// Reassigned on every read of I, so it holds whatever the last lookup found.
    /// </summary>
    private static UserInfo _instance;
    /// <summary>
    /// Account-wide values stored under their logName alone, with no player id prefix, which keeps
    /// them apart from the per-player keys.
    /// </summary>
    public ProtectInt gold = new ProtectInt("ui.pi.gd");
    public ProtectInt jewelry = new ProtectInt("ui.pi.jw");
    public ProtectInt score = new ProtectInt("ui.pi.scr");
    public ProtectInt killCount = new ProtectInt("ui.pi.kct");

    /// <summary>
    /// One entry per player-table row, keyed by player id; it stays empty until Init runs, and
    /// until then LoadData and SaveData loop over nothing.
    /// </summary>
    public ListEx<int, PlayerData> playerDataList = new ListEx<int, PlayerData>();
    /// <summary>
    /// Clear state for one stage, where each flag is 0 or 1.
    /// </summary>
    public class ClearStageData
    {
        public int stageId;
        public int stageClear;
        public int getReward;
        /// <summary>
        /// Holds one flag per sub-stage; its length is fixed by the constructor and drives the save
        /// and load loops.
        /// </summary>
        public List<int> subStageClearList = new List<int> ();

        /// <summary>
        /// Sizes subStageClearList from the stage table, so the stage id must exist in
        /// Main.I.stageTable before this runs.
        /// </summary>
        public ClearStageData (int stage_id)
        {
            stageId = stage_id;
            StageTable.StageData stageData = Main.I.stageTable.list.dic[stageId];

            // Starts every sub-stage as not cleared; for a stage with 5 sub-stages this adds five
            // zeros.
            for (int i = 0; i<stageData.subStageDataList.list.Count; i++) {
                subStageClearList.Add (0);
            }

            stageClear = 0;
            getReward = 0;
        }

        /// <summary>
        /// Each key is the player id, a colon and a field tag, so two characters never overwrite
        /// each other's stage data.
        /// </summary>
        public void SaveData (int player_id)
        {
            for (int i = 0; i<subStageClearList.Count; i++) {
                // The sub-stage index is padded to two digits, so index 3 becomes "03" and index
                // 12 stays "12".
                PlayerPrefs.SetInt (player_id.ToString () + ":" + "ui.csd.ssc." + stageId.ToString () + "." + i.ToString ("00"), subStageClearList [i]);
            }
            PlayerPrefs.SetInt (player_id.ToString () + ":" + "ui.csd.scr." + stageId.ToString (), stageClear);
            PlayerPrefs.SetInt (player_id.ToString () + ":" + "ui.csd.rwd." + stageId.ToString (), getReward);
        }

        /// <summary>
        /// Each GetInt falls back to the value already held, so keys that were never saved keep the
        /// constructor's zeros.
        /// </summary>
        public void LoadData (int player_id)
        {
            for (int i = 0; i<subStageClearList.Count; i++) {
                subStageClearList [i] = PlayerPrefs.GetInt (player_id.ToString () + ":" + "ui.csd.ssc." + stageId.ToString () + "." + i.ToString ("00"), subStageClearList [i]);
            }
            stageClear = PlayerPrefs.GetInt (player_id.ToString () + ":" + "ui.csd.scr." + stageId.ToString (), stageClear);
            getReward = PlayerPrefs.GetInt (player_id.ToString () + ":" + "ui.csd.rwd." + stageId.ToString (), getReward);
        }
    }

    /// <summary>
    /// One artifact slot on a character, where artifactId 0 means the slot is empty.
    /// </summary>
    public class EquipArtifactData
    {
        public int slotIndex;
        public int artifactId;
        /// <summary>
        /// Not saved or loaded; CheckArtifactSlot sets it from the character level.
        /// </summary>
        public bool unlock;

        /// <summary>
        /// The slot index becomes part of the save key, so slot order must stay stable between
        /// saving and loading.
        /// </summary>
        public EquipArtifactData (int slot_index)
        {
            slotIndex = slot_index;
        }

        public void SaveData (int player_id)
        {
            // The slot index is appended right after the tag with no separator.
            PlayerPrefs.SetInt (player_id.ToString () + ":" + "ui.ead.aid" + slotIndex.ToString (), artifactId);
        }

        public void LoadData (int player_id)
        {
            artifactId = PlayerPrefs.GetInt (player_id.ToString () + ":" + "ui.ead.aid" + slotIndex.ToString (), artifactId);
        }
    }

    /// <summary>
    /// Whether one artifact from the artifact table has been obtained by a character.
    /// </summary>
    public class ObtainArtifactData
    {
        public int artifactId;
        public bool obtain;

        public ObtainArtifactData (int artifact_id)
        {
            artifactId = artifact_id;
            obtain = false;
        }

        public void SaveData (int player_id)
        {
            // Stores the bool as its text form ("True" or "False"), and the key joins the player
            // id with a dot rather than the colon used by the other records.
            PlayerPrefs.SetString (player_id.ToString () + "." + "ui.oad.obt." + artifactId.ToString (), obtain.ToString ());
        }

        public void LoadData (int player_id)
        {
            // The default is the current flag as text, so a missing key leaves obtain unchanged;
            // bool.Parse accepts either letter case of the stored text.
            obtain = bool.Parse (PlayerPrefs.GetString (player_id.ToString () + "." + "ui.oad.obt." + artifactId.ToString (), obtain.ToString ()));
        }
    }

    /// <summary>
    /// Per-character record: base attributes and equipment levels are saved, while maxHp through
    /// jump are derived again by SetValue.
    /// </summary>
    public class PlayerData
    {
        /// <summary>
        /// Player-table id, used for table lookups and as the prefix of every save key.
        /// </summary>
        public int id;
        /// <summary>
        /// Several logNames match the UserInfo fields (score shares one), but the per-player keys
        /// add an id prefix, so the stored keys stay distinct.
        /// </summary>
        public ProtectInt level = new ProtectInt("ui.pi.lv");
        public ProtectInt exp = new ProtectInt("ui.pi.exp");
        public ProtectFloat vitality = new ProtectFloat("ui.pi.vit");
        public ProtectFloat intelligence = new ProtectFloat("ui.pi.int");
        public ProtectFloat stamina = new ProtectFloat("ui.pi.stm");
        public ProtectFloat strength = new ProtectFloat("ui.pi.str");
        public ProtectFloat constitution = new ProtectFloat("ui.pi.con");
        public ProtectFloat dexterity = new ProtectFloat("ui.pi.dex");
        public ProtectFloat agility = new ProtectFloat("ui.pi.agl");

        public ProtectInt helmetLevel = new ProtectInt("ui.pi.hl");
        public ProtectInt armorLevel = new ProtectInt("ui.pi.al");
        public ProtectInt pantsLevel = new ProtectInt("ui.pi.pl");
        public ProtectInt shoesLevel = new ProtectInt("ui.pi.sl");
        public ProtectInt weaponLevel = new ProtectInt("ui.pi.wl");
        /// <summary>
        /// Four slots; CheckArtifactSlot and SetValue index them by position, so the array length
        /// must stay at least four.
        /// </summary>
        public EquipArtifactData[] equipArtifactDataArray = new EquipArtifactData[4];

        public ProtectInt statPoint = new ProtectInt("ui.pi.sp");
        public ProtectInt statResetCount = new ProtectInt("ui.pi.src");

        /// <summary>
        /// Separate from UserInfo.score even though both use the same logName.
        /// </summary>
        public ProtectInt score = new ProtectInt("ui.pi.scr");

        public ProtectInt hpPotion = new ProtectInt("ui.pi.hpt");
        public ProtectInt mpPotion = new ProtectInt("ui.pi.mpt");

        public ProtectInt maxExp = new ProtectInt("ui.pi.mex");
        public ProtectFloat maxHp = new ProtectFloat("ui.pi.mhp");
        public ProtectFloat maxMp = new ProtectFloat("ui.pi.mmp");
        public ProtectFloat maxSp = new ProtectFloat("ui.pi.msp");
        public ProtectFloat attack = new ProtectFloat("ui.pi.atk");
        public ProtectFloat defence = new ProtectFloat("ui.pi.def");
        public ProtectFloat critical = new ProtectFloat("ui.pi.crt");
        public ProtectFloat speed = new ProtectFloat("ui.pi.spd");
        public ProtectFloat incMp = new ProtectFloat("ui.pi.incmp");
        public ProtectFloat incSp = new ProtectFloat("ui.pi.incsp");
        public ProtectFloat decSp = new ProtectFloat("ui.pi.decsp");
        public ProtectFloat jump = new ProtectFloat("ui.pi.jmp");

        public ListEx<int, ClearStageData> clearStageDataList = new ListEx<int, ClearStageData> ();
        public ListEx<int, ObtainArtifactData> obtainArtifactDataList = new ListEx<int, ObtainArtifactData> ();

        /// <summary>
        /// Slots are created before Init because Init writes artifactId on each element and
        /// CheckArtifactSlot sets unlock on indexes 0 to 3. Stage and artifact records are built
        /// from the tables here, so later table rows get no record.
        /// </summary>
        public PlayerData (int id_)
        {
            id = id_;

            // Each slot receives its own index, which later forms part of its save key.
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                equipArtifactDataArray [i] = new EquipArtifactData (i);
            }

            // Adds one ClearStageData per stage-table row, keyed by stage id for ClearStage.
            for (int i = 0; i<Main.I.stageTable.list.list.Count; i++) {
                StageTable.StageData stageData = Main.I.stageTable.list.list [i];
                ClearStageData clearStageData = new ClearStageData (stageData.id);
                clearStageDataList.Add (stageData.id, clearStageData);
            }
            for (int i = 0; i<Main.I.artifactTable.list.list.Count; i++) {
                ArtifactTable.ArtifactData artifactData = Main.I.artifactTable.list.list [i];
                ObtainArtifactData obtainArtifactData = new ObtainArtifactData (artifactData.id);
                obtainArtifactDataList.Add (artifactData.id, obtainArtifactData);
            }

            // Leaves the character at level-1 defaults, which LoadData later keeps for every key
            // that was never saved.
            Init ();
        }

        /// <summary>
        /// Resets progress to a fresh character: base attributes are copied from the player table,
        /// equipment levels go to 1, slots are emptied and there are 3 potions of each kind. Stage
        /// clears and obtained artifacts are left as they are.
        /// </summary>
        public void Init ()
        {
            // The character's row supplies the starting attribute values, so id must exist in the
            // player table.
            PlayerTable.PlayerData data = Main.I.playerTable.list.dic [id];

            level.value = 1;
            exp.value = 0;
            vitality.value = data.vitality.value;
            intelligence.value = data.intelligence.value;
            stamina.value = data.stamina.value;
            strength.value = data.strength.value;
            constitution.value = data.constitution.value;
            dexterity.value = data.dexterity.value;
            agility.value = data.agility.value;

            helmetLevel.value = 1;
            armorLevel.value = 1;
            pantsLevel.value = 1;
            shoesLevel.value = 1;
            weaponLevel.value = 1;

            // Setting artifactId to 0 empties every slot, so GetArtifactValue skips them all.
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                equipArtifactDataArray [i].artifactId = 0;
            }

            // With level now 1, this leaves only slots 0 and 1 unlocked.
            CheckArtifactSlot ();

            statPoint.value = 0;
            statResetCount.value = 0;
            score.value = 0;
            hpPotion.value = 3;
            mpPotion.value = 3;
        }

        /// <summary>
        /// Rebuilds the derived stats from scratch, so repeated calls do not stack bonuses. Order
        /// matters: base plus attribute scaling first, then fixed extras, then equipment bonuses,
        /// then artifact bonuses.
        /// </summary>
        public void SetValue ()
        {
            // Each setting row must hold at least seven values for the basic and increase rows and
            // four for the extra row, matching the indexes used below.
            ProtectFloat[] defaultFloats = Main.I.settingTable.list.dic ["Player Basic Stats"].value;
            ProtectFloat[] incFloats = Main.I.settingTable.list.dic ["Player Increase Stats"].value;
            ProtectFloat[] extraFloats = Main.I.settingTable.list.dic ["Player Extra Stats"].value;

            // The level table must have a row for the current level.
            maxExp.value = Main.I.levelTable.list.dic[level.value].exp.value;
            // Each stat is base + increment × attribute; with base 100, increment 10 and vitality
            // 5, maxHp is 150.
            maxHp.value = defaultFloats [0].value + incFloats [0].value * vitality.value;
            maxMp.value = defaultFloats [1].value + incFloats [1].value * intelligence.value;
            maxSp.value = defaultFloats [2].value + incFloats [2].value * stamina.value;
            attack.value = defaultFloats [3].value + incFloats [3].value * strength.value;
            defence.value = defaultFloats [4].value + incFloats [4].value * constitution.value;
            critical.value = defaultFloats [5].value + incFloats [5].value * dexterity.value;
            speed.value = defaultFloats [6].value + incFloats [6].value * agility.value;

            // These extras are set before the artifact step because MP_REGEN_UP and
            // SP_CONSUME_DOWN scale by incMp and decSp.
            incMp.value = extraFloats [0].value;
            incSp.value = extraFloats [1].value;
            decSp.value = extraFloats [2].value;
            jump.value = extraFloats [3].value;

            // Adds the bonuses of all five equipment pieces at their current levels.
            maxHp.value += GetEquipValue (StatType2.HP);
            maxMp.value += GetEquipValue (StatType2.MP);
            maxSp.value += GetEquipValue (StatType2.SP);
            attack.value += GetEquipValue (StatType2.ATK);
            defence.value += GetEquipValue (StatType2.DEF);
            critical.value += GetEquipValue (StatType2.CRT);
            speed.value += GetEquipValue (StatType2.SPD);

            // Artifact bonuses can roll a chance on each call, so two SetValue calls can give
            // different results when an artifact's percent is not zero.
            maxHp.value += GetArtifactValue (ArtifactType.HP_MAX_UP);
            maxMp.value += GetArtifactValue (ArtifactType.MP_MAX_UP);
            attack.value += GetArtifactValue (ArtifactType.ATK_UP);
            defence.value += GetArtifactValue (ArtifactType.DEF_UP);
            critical.value += GetArtifactValue (ArtifactType.CRITICAL_UP);
            // Adds a percentage of the incMp set just above: incMp 2 with a value of 50 gives +1.
            incMp.value += GetArtifactValue (ArtifactType.MP_REGEN_UP);
            // Subtracts a percentage of decSp: decSp 10 with a value of 20 lowers it by 2 to 8.
            decSp.value -= GetArtifactValue (ArtifactType.SP_CONSUME_DOWN);
        }

        /// <summary>
        /// Slots 0 and 1 are always open, slot 2 opens at level 10 and slot 3 at level 20; at level
        /// 15, slots 0 to 2 are open and slot 3 is locked. Call it again after a level change.
        /// </summary>
        public void CheckArtifactSlot ()
        {
            equipArtifactDataArray [0].unlock = true;
            equipArtifactDataArray [1].unlock = true;

            // Setting the flag in both branches lets a slot relock if the level drops.
            if (level.value<10) {
                equipArtifactDataArray [2].unlock = false;
            } else {
                equipArtifactDataArray [2].unlock = true;
            }

            if (level.value<20) {
                equipArtifactDataArray [3].unlock = false;
            } else {
                equipArtifactDataArray [3].unlock = true;
            }
        }

        /// <summary>
        /// Adds up the bonus for one stat across the helmet, armor, pants, shoes and weapon. Item
        /// ids come from the player table, and each item's level comes from this character.
        /// </summary>
        float GetEquipValue (StatType2 stat_type)
        {
            float value = 0;
            // Every equipment id, and every current equipment level inside its item's valueList,
            // must have a table entry.
            PlayerTable.PlayerData player = Main.I.playerTable.list.dic [id];
            EquipTable.EquipData helmetData = Main.I.equipTable.list.dic [player.helmetId];
            EquipTable.EquipData armorData = Main.I.equipTable.list.dic [player.armorId];
            EquipTable.EquipData pantsData = Main.I.equipTable.list.dic [player.pantsId];
            EquipTable.EquipData shoesData = Main.I.equipTable.list.dic [player.shoesId];
            EquipTable.EquipData weaponData = Main.I.equipTable.list.dic [player.weaponId];

            // An item has two stat slots, and both are checked, so an item whose slots both name
            // HP adds both values; a helmet at level 3 with HP in value1 adds
            // valueList.dic[3].value1.
            if (helmetData.value1Type == stat_type) {
                value += helmetData.valueList.dic [helmetLevel.value].value1.value;
            }
            if (helmetData.value2Type == stat_type) {
                value += helmetData.valueList.dic [helmetLevel.value].value2.value;
            }

            if (armorData.value1Type == stat_type) {
                value += armorData.valueList.dic [armorLevel.value].value1.value;
            }
            if (armorData.value2Type == stat_type) {
                value += armorData.valueList.dic [armorLevel.value].value2.value;
            }

            if (pantsData.value1Type == stat_type) {
                value += pantsData.valueList.dic [pantsLevel.value].value1.value;
            }
            if (pantsData.value2Type == stat_type) {
                value += pantsData.valueList.dic [pantsLevel.value].value2.value;
            }

            if (shoesData.value1Type == stat_type) {
                value += shoesData.valueList.dic [shoesLevel.value].value1.value;
            }
            if (shoesData.value2Type == stat_type) {
                value += shoesData.valueList.dic [shoesLevel.value].value2.value;
            }

            if (weaponData.value1Type == stat_type) {
                value += weaponData.valueList.dic [weaponLevel.value].value1.value;
            }
            if (weaponData.value2Type == stat_type) {
                value += weaponData.valueList.dic [weaponLevel.value].value2.value;
            }

            return value;
        }

        /// <summary>
        /// Adds up the bonuses of the equipped artifacts of the given type. Every slot is read
        /// whatever its unlock flag, and empty slots are skipped. Chance-based artifacts add only
        /// when their roll succeeds, and most types add their raw value.
        /// </summary>
        public float GetArtifactValue (ArtifactType artifact_type)
        {
            float value = 0;

            // Several equipped artifacts of the same type stack additively.
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                EquipArtifactData equipArtifactData = equipArtifactDataArray [i];

                // Zero marks an empty slot and has no artifact-table entry.
                if (equipArtifactData.artifactId == 0) {
                    continue;
                }

                ArtifactTable.ArtifactData artifactData = Main.I.artifactTable.list.dic [equipArtifactData.artifactId];

                if (artifactData.type != artifact_type) {
                    continue;
                }

                // Rolled once per matching slot, so each equipped copy of a type rolls on its own.
                float rate = Util.GetPercent ();

                // A percent of 0 makes the bonus apply every time; otherwise it applies only when
                // the roll is below percent.
                if (artifactData.percent.value == 0 || rate < artifactData.percent.value) {
                    switch (artifact_type) {
                    case ArtifactType.ATK_UP:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.ATK_DOUBLE_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.CRT_ATK_MP_REGEN_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.CRT_ATK_HP_REGEN_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.MP_MAX_UP:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.JEWELRY_DROP_UP:
                        // Turned into a fraction: a value of 20 adds 0.2.
                        value += artifactData.value.value * 0.01f;
                        break;
                    case ArtifactType.HP_MAX_UP:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.DEF_UP:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.MP_REGEN_UP:
                        // Scales the current incMp, so the result depends on SetValue having set
                        // incMp first.
                        value += incMp.value * (artifactData.value.value * 0.01f);
                        break;
                    case ArtifactType.GOLD_UP:
                        value += artifactData.value.value * 0.01f;
                        break;
                    case ArtifactType.EXP_UP_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.INVINCIBILE_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.MP_NOT_CONSUME_P:
                        // Assigns rather than adds, which sets the total to 1 and drops anything
                        // summed before it.
                        value = 1;
                        break;
                    case ArtifactType.ENEMY_KILL_HP_REGEN:
                        // A percentage of the current maxHp: 200 maxHp with a value of 5 adds 10.
                        value += maxHp.value * (artifactData.value.value * 0.01f);
                        break;
                    case ArtifactType.HP_POSION_DOUBLE_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.MP_POSION_DOUBLE_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.GOLD_DOUBLE_P:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.SP_CONSUME_DOWN:
                        // Scales the current decSp, which SetValue then subtracts from.
                        value += decSp.value * (artifactData.value.value * 0.01f);
                        break;
                    case ArtifactType.CRITICAL_UP:
                        value += artifactData.value.value;
                        break;
                    case ArtifactType.BOSS_KILL_POINT_DOUBLE:
                        value += artifactData.value.value;
                        break;
                    }

                    // In the Game scene, a triggered artifact with effectFlag 1 also asks the
                    // player info window to show it as active.
                    if (Application.loadedLevelName == "Game" && artifactData.effectFlag == 1) {
                        GameUIManager.I.playerInfoWindow.CheckActiveArtifect (artifactData.id);
                    }
                }

            }

            return value;
        }

        /// <summary>
        /// Marks one sub-stage as cleared; the stage counts as cleared only when the last sub-stage
        /// is. With 5 sub-stages, clearing index 4 sets stageClear and clearing index 2 does not.
        /// </summary>
        public void ClearStage (int stage_id, int sub_stage_idex)
        {
            // Stage ids with no record are ignored.
            if (!clearStageDataList.dic.ContainsKey (stage_id)) {
                return;
            }

            ClearStageData clearStageData = clearStageDataList.dic [stage_id];
            // sub_stage_idex must be within the sub-stage count, or the List indexer throws
            // ArgumentOutOfRangeException.
            clearStageData.subStageClearList [sub_stage_idex] = 1;

            // Compares against the stage table's sub-stage count, which matches the list size set
            // in the ClearStageData constructor.
            if (Main.I.stageTable.list.dic [stage_id].subStageDataList.list.Count - 1 == sub_stage_idex) {
                clearStageData.stageClear = 1;
            }
        }

        /// <summary>
        /// True if an unlocked slot holds the artifact; passing 0 returns true when an unlocked
        /// slot is empty.
        /// </summary>
        public bool IsArtifactEquip (int artifact_id)
        {
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                EquipArtifactData equipArtifactData = equipArtifactDataArray [i];
                // Locked slots are ignored even if they still hold an artifact id.
                if (!equipArtifactData.unlock) {
                    continue;
                }

                if (equipArtifactData.artifactId == artifact_id) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the artifacts whose obtain flag is set; CheckAchievement turns this count into
        /// achievement progress.
        /// </summary>
        public int GetObtainArtifactCount ()
        {
            int count = 0;

            for (int i = 0; i<obtainArtifactDataList.list.Count; i++) {
                if (obtainArtifactDataList.list [i].obtain) {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Each read uses the current value as its default, so run it after the constructor's Init
        /// and missing keys keep those defaults. Derived stats and slot locks are rebuilt at the
        /// end.
        /// </summary>
        public void LoadData ()
        {
            // Keys are the player id, a colon and the field's logName, the same layout SaveData
            // writes.
            level.value = PlayerPrefs.GetInt (id.ToString () + ":" + level.logName, level.value);
            exp.value = PlayerPrefs.GetInt (id.ToString () + ":" + exp.logName, exp.value);
            vitality.value = PlayerPrefs.GetFloat (id.ToString () + ":" + vitality.logName, vitality.value);
            intelligence.value = PlayerPrefs.GetFloat (id.ToString () + ":" + intelligence.logName, intelligence.value);
            stamina.value = PlayerPrefs.GetFloat (id.ToString () + ":" + stamina.logName, stamina.value);
            strength.value = PlayerPrefs.GetFloat (id.ToString () + ":" + strength.logName, strength.value);
            constitution.value = PlayerPrefs.GetFloat (id.ToString () + ":" + constitution.logName, constitution.value);
            dexterity.value = PlayerPrefs.GetFloat (id.ToString () + ":" + dexterity.logName, dexterity.value);
            agility.value = PlayerPrefs.GetFloat (id.ToString () + ":" + agility.logName, agility.value);
            helmetLevel.value = PlayerPrefs.GetInt (id.ToString () + ":" + helmetLevel.logName, helmetLevel.value);
            armorLevel.value = PlayerPrefs.GetInt (id.ToString () + ":" + armorLevel.logName, armorLevel.value);
            pantsLevel.value = PlayerPrefs.GetInt (id.ToString () + ":" + pantsLevel.logName, pantsLevel.value);
            shoesLevel.value = PlayerPrefs.GetInt (id.ToString () + ":" + shoesLevel.logName, shoesLevel.value);
            weaponLevel.value = PlayerPrefs.GetInt (id.ToString () + ":" + weaponLevel.logName, weaponLevel.value);

            // Restores only the artifact ids; unlock flags come from CheckArtifactSlot below.
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                EquipArtifactData equipArtifactData = equipArtifactDataArray [i];
                equipArtifactData.LoadData (id);
            }

            statPoint.value = PlayerPrefs.GetInt (id.ToString () + ":" + statPoint.logName, statPoint.value);
            statResetCount.value = PlayerPrefs.GetInt (id.ToString () + ":" + statResetCount.logName, statResetCount.value);
            score.value = PlayerPrefs.GetInt (id.ToString () + ":" + score.logName, score.value);
            hpPotion.value = PlayerPrefs.GetInt (id.ToString () + ":" + hpPotion.logName, hpPotion.value);
            mpPotion.value = PlayerPrefs.GetInt (id.ToString () + ":" + mpPotion.logName, mpPotion.value);

            for (int i = 0; i<clearStageDataList.list.Count; i++) {
                ClearStageData clearStageData = clearStageDataList.list [i];
                clearStageData.LoadData (id);
            }

            for (int i = 0; i<obtainArtifactDataList.list.Count; i++) {
                ObtainArtifactData obtainArtifactData = obtainArtifactDataList.list [i];
                obtainArtifactData.LoadData (id);
            }

            // Runs after every field is loaded, because the equipment and artifact bonuses read
            // the loaded levels and slot ids.
            SetValue ();
            CheckArtifactSlot ();
        }

        /// <summary>
        /// Mirrors LoadData key for key but does not flush; PlayerPrefs.Save in UserInfo.SaveData
        /// writes the data to disk.
        /// </summary>
        public void SaveData ()
        {
            PlayerPrefs.SetInt (id.ToString () + ":" + level.logName, level.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + exp.logName, exp.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + vitality.logName, vitality.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + intelligence.logName, intelligence.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + stamina.logName, stamina.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + strength.logName, strength.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + constitution.logName, constitution.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + dexterity.logName, dexterity.value);
            PlayerPrefs.SetFloat (id.ToString () + ":" + agility.logName, agility.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + helmetLevel.logName, helmetLevel.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + armorLevel.logName, armorLevel.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + pantsLevel.logName, pantsLevel.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + shoesLevel.logName, shoesLevel.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + weaponLevel.logName, weaponLevel.value);

            // Only artifact ids are written; unlock flags are rebuilt on load.
            for (int i = 0; i<equipArtifactDataArray.Length; i++) {
                EquipArtifactData equipArtifactData = equipArtifactDataArray [i];
                equipArtifactData.SaveData (id);
            }

            PlayerPrefs.SetInt (id.ToString () + ":" + statPoint.logName, statPoint.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + statResetCount.logName, statResetCount.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + score.logName, score.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + hpPotion.logName, hpPotion.value);
            PlayerPrefs.SetInt (id.ToString () + ":" + mpPotion.logName, mpPotion.value);

            for (int i = 0; i<clearStageDataList.list.Count; i++) {
                ClearStageData clearStageData = clearStageDataList.list [i];
                clearStageData.SaveData (id);
            }

            for (int i = 0; i<obtainArtifactDataList.list.Count; i++) {
                ObtainArtifactData obtainArtifactData = obtainArtifactDataList.list [i];
                obtainArtifactData.SaveData (id);
            }
        }
    }

    /// <summary>
    /// Each read runs GetInstance, which repeats the scene lookup rather than returning a stored
    /// reference.
    /// </summary>
    public static UserInfo I {
        get {
            return GetInstance();
        }
    }

    /// <summary>
    /// Returns the UserInfo on the GameObject named "UserInfo", creating that object with the
    /// component when none exists.
    /// </summary>
    static UserInfo GetInstance()
    {
        // Searches the scene by name on every call.
        GameObject _obj = GameObject.Find("UserInfo");

        if (_obj != null) {
            _instance = _obj.GetComponent<UserInfo>();
        } else {
            // A new object created here gets DontDestroyOnLoad through its Awake, so later lookups
            // find it again.
            _instance = new GameObject("UserInfo").AddComponent<UserInfo>();
        }

        return _instance;
    }

    /// <summary>
    /// Keeps the object alive across scene loads, so the saved state and the name lookup survive
    /// scene changes.
    /// </summary>
    void Awake ()
    {
        DontDestroyOnLoad (gameObject);
    }
    // Use this for initialization
    void Start ()
    {

    }
	
    // Update is called once per frame
    void Update ()
    {  

    }

    /// <summary>
    /// Builds one PlayerData per player-table row. Each constructor resets that character to
    /// defaults, so this must run before LoadData.
    /// </summary>
    public void Init ()
    {
        for (int i = 0; i<Main.I.playerTable.list.list.Count; i++) {
            PlayerData playerData = new PlayerData (Main.I.playerTable.list.list [i].id);
            playerDataList.Add (playerData.id, playerData);
        }
    }

    /// <summary>
    /// Reports progress only for an authenticated local user, using the current Main.I.playerId.
    /// </summary>
    public void CheckAchievement ()
    {
        if (Social.localUser.authenticated) {
            // Progress is the obtained-artifact count out of 20, as a percentage: 5 artifacts give
            // 25.
            float complete = (float)I.playerDataList.dic[Main.I.playerId].GetObtainArtifactCount() / 20f * 100f;
            Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_ARTIFACTS", complete, null);
            // Only the highest tier reached is reported on each call; level 25 reports just the
            // level-20 achievement.
            if (playerDataList.dic [Main.I.playerId].level.value >= 30) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_30", 100d, null);
            } else if (playerDataList.dic [Main.I.playerId].level.value >= 20) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_20", 100d, null);
            } else if (playerDataList.dic [Main.I.playerId].level.value >= 10) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_10", 100d, null);
            } else if (playerDataList.dic [Main.I.playerId].level.value >= 5) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_5", 100d, null);
            }
            // Kill achievements use the account-wide killCount and, like levels, report only the
            // highest tier reached.
            if (killCount.value >= 50000) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_KILL_50000", 100d, null);
            } else if (killCount.value >= 10000) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_KILL_10000", 100d, null);
            } else if (killCount.value >= 1000) {
                Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_KILL_1000", 100d, null);
            }
        }
    }

    /// <summary>
    /// Account totals default to 0 when their key is missing, then each character loads its own
    /// keys.
    /// </summary>
    public void LoadData ()
    {
        gold.value = PlayerPrefs.GetInt (gold.logName, 0);
        jewelry.value = PlayerPrefs.GetInt (jewelry.logName, 0);
        score.value = PlayerPrefs.GetInt (score.logName, 0);
        killCount.value = PlayerPrefs.GetInt (killCount.logName, 0);

        // Characters are loaded only if Init has filled playerDataList.
        for (int i = 0; i<playerDataList.list.Count; i++) {
            PlayerData playerData = playerDataList.list [i];
            playerData.LoadData ();
        }
    }

    /// <summary>
    /// Writes account totals and every character, then flushes.
    /// </summary>
    public void SaveData ()
    {
        PlayerPrefs.SetInt (gold.logName, gold.value);
        PlayerPrefs.SetInt (jewelry.logName, jewelry.value);
        PlayerPrefs.SetInt (score.logName, score.value);
        PlayerPrefs.SetInt (killCount.logName, killCount.value);

        for (int i = 0; i<playerDataList.list.Count; i++) {
            PlayerData playerData = playerDataList.list [i];
            playerData.SaveData ();
        }

        // One flush after all the writes sends everything to storage together.
        PlayerPrefs.Save ();
    }
}
