/*
 * Debug command console. The player types a command into inputField, and OnEnterBtnClick splits it
 * at '-' into a command name and an argument. Depending on the command, it edits saved user data,
 * switches one of four static cheat flags, or acts on the running stage. The flags are static, so
 * other classes can read them; UIInventoryPopupDlg, for example, reads allArtifactOpen. Start
 * fills infoText with the command list, and in the "Game" scene it adds the stage commands and the
 * game is paused while the dialog is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICommandDlg: UIDialogBase
{
    public InputField inputField;
    public Text infoText;
    public Text statText;
    /// <summary>
    /// Cheat flags are static, so they keep their value across dialog instances and scene loads;
    /// all start false.
    /// </summary>
    public static bool invincibility = false;
    public static bool slayer = false;
    public static bool allStageOpen = false;
    public static bool allArtifactOpen = false;

	// Use this for initialization
	void Start()
    {
        infoText.text = ". set gold -○○ : 골드 ○○로 변경" +
                        "\n. set jewelry -○○ : 보석 ○○로 변경" +
                        "\n. set hp potion -○○ : HP포션 ○○로 변경" +
                        "\n. set mp potion -○○ : MP포션 ○○로 변경" +
                        "\n. set mp potion -○○ : MP포션 ○○로 변경" +
                        "\n. reset hero : 캐릭터 초기화" +
                        "\n. reset game : 게임 초기화" +
                        "\n. set invincibility -on(off) : 무적 모드 on/off" +
                        "\n. set slayer -on(off) : 학살 모드 on/off" +
                        "\n. stage open -on(off) : 모든 스테이지 오픈 on/off" +
                        "\n. artifact open -on(off) : 모든 아티펙트 오픈 on/off";

        // Boss, level-up and stage-clear commands only act in the "Game" scene, so they are listed
        // only there.
        if (Application.loadedLevelName.Equals("Game"))
        {
            infoText.text += "\n. create boss -○○ : ○○ 레벨의 현재 스테이지 보스 생성" +
                             "\n. levelup : 플레이어 캐릭터 레벨업" +
                             "\n. stage clear : 스테이지 클리어";
        }
    }

    protected override void Update()
    {
        base.Update();

        // The status text is rebuilt from empty each frame, so a flag that is switched off
        // disappears at once; each active flag adds one line.
        statText.text = string.Empty;

        if (invincibility)
        {
            statText.text += "무적 모드\n";
        }

        if (slayer)
        {
            statText.text += "학살 모드\n";
        }

        if (allStageOpen)
        {
            statText.text += "모든 스테이지 오픈\n";
        }

        if (allArtifactOpen)
        {
            statText.text += "모든 아티펙트 오픈\n";
        }
    }

    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        // Pausing is tied to the "Game" scene; in other scenes the dialog opens without touching
        // GameManager.
        if (Application.loadedLevelName.Equals("Game"))
        {
            GameManager.I.Pause(true);
        }
    }

    protected override void DisableEndEvent()
    {
        base.DisableEndEvent();

        // The resume happens in DisableEndEvent, where the base class hides the dialog, pairing
        // with the pause set when it was shown.
        if (Application.loadedLevelName.Equals("Game"))
        {
            GameManager.I.Pause(false);
        }
    }

    public void OnEnterBtnClick()
    {
        // The text before the first '-' is the command and the text after it is the argument, both
        // trimmed before comparing; "set gold -500" gives ["set gold ", "500"]. A second '-' adds
        // a third element, so "set gold --5" leaves an empty argument in str[1].
        string[] str = inputField.text.Split('-');

        if(str.Length == 0)
            return;
        
        // 골드 변경
        if (str[0].Trim() == "set gold")
        {
            // Commands that need a value stop here when the input had no '-'.
            if(str.Length == 1)
                    return;
            
            // int.Parse throws on an empty or non-numeric argument, so the save and sound below
            // are not reached in that case.
            int gold = int.Parse(str[1].Trim());
            // The amount replaces the stored value rather than adding to it, and it is saved right
            // away.
            UserInfo.I.gold.value = gold;
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 보석 변경
        else if (str[0].Trim() == "set jewelry")
        {
		    if(str.Length == 1)
                return;
            
            int jewelry = int.Parse(str[1].Trim());
            UserInfo.I.jewelry.value = jewelry;
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // HP포션 변경
        else if (str[0].Trim() == "set hp potion")
        {
            if (str.Length == 1)
                return;

            int hpPotion = int.Parse(str[1].Trim());
            // Potion counts are written to the first entry of playerDataList.list, not looked up
            // by Main.I.playerId as the stage commands do.
            UserInfo.I.playerDataList.list[0].hpPotion.value = hpPotion;
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // MP포션 변경
        else if (str[0].Trim() == "set mp potion")
        {
            if (str.Length == 1)
                return;
            
            int mpPotion = int.Parse(str[1].Trim());
            UserInfo.I.playerDataList.list[0].mpPotion.value = mpPotion;
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 캐릭터를 초기화
        else if (str[0].Trim() == "reset hero")
        {
            // Init is called first and SetValue second on the first player entry, then the data is
            // saved.
            UserInfo.I.playerDataList.list[0].Init();
            UserInfo.I.playerDataList.list[0].SetValue();
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 게임을 초기화
        else if (str[0].Trim() == "reset game")
        {
            // Deletes every PlayerPrefs key, writes that to disk, then asks the application to
            // quit.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            Application.Quit();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 무적 모드
        else if (str[0].Trim() == "set invincibility")
        {
            if (str.Length == 1)
                return;

            // An argument other than "on" or "off" leaves the flag unchanged but still plays the
            // sound.
            if (str[1].Trim() == "on")
            {
                invincibility = true;
            }
            else if (str[1].Trim() == "off")
            {
                invincibility = false;
            }
            
            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 학살 모드
        else if (str[0].Trim() == "set slayer")
        {
            if (str.Length == 1)
                return;
            
            if (str[1].Trim() == "on")
            {
                slayer = true;
            }
            else if (str[1].Trim() == "off")
            {
                slayer = false;
            }
            
            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 모든 스테이지를 오픈
        else if (str[0].Trim() == "stage open")
        {
            if (str.Length == 1)
                return;

            if (str[1].Trim() == "on")
            {
                allStageOpen = true;
            }
            else if (str[1].Trim() == "off")
            {
                allStageOpen = false;
            }

            // 추적 목록의 보스 state를 업데이트한다
            if (Application.loadedLevelName.Equals("Main"))
            {
                for (int i = 0; i < MainUIManager.I.monsterList.wantedScrollRect.content.childCount; ++i)
                {
                    UIBossWanted wanted = MainUIManager.I.monsterList.wantedScrollRect.content.GetChild(i).GetComponent<UIBossWanted>();
                    wanted.UpdateState();
                }
            }

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 모든 아티펙트를 오픈
        else if (str[0].Trim() == "artifact open")
        {
            if (str.Length == 1)
                return;

            if (str[1].Trim() == "on")
            {
                allArtifactOpen = true;
            }
            else if (str[1].Trim() == "off")
            {
                allArtifactOpen = false;
            }


            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 보스 소환
        else if (str[0].Trim() == "create boss")
        {
            if (!Application.loadedLevelName.Equals("Game"))
                return;

            if(str.Length == 1)
                    return;

            int level = int.Parse(str[1].Trim());

            // The prefab path is built from the current stage's bossId, so bossId 12 gives
            // "Prefabs/Enemy/Enemy_12"; the level comes from the argument.
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Enemy/Enemy_" + Main.I.stageTable.list.dic[Main.I.playStageId].bossId.ToString());
            StageManager.I.CreateBoss(prefab, level, 1);

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 레벨 업
        else if (str[0].Trim() == "levelup")
        {
            if (!Application.loadedLevelName.Equals("Game"))
                return;

            // No level-up is given when the current player's maxExp is 0.
            if (UserInfo.I.playerDataList.dic[Main.I.playerId].maxExp.value == 0)
                return;

            GameManager.I.player.LevelUp();

            SoundManager.I.PlaySound("FX_GetPotion");
        }
        // 스테이지 클리어
        else if (str[0].Trim() == "stage clear")
        {
            if(!Application.loadedLevelName.Equals("Game"))
                return;

            // Marks the current stage and sub-stage as cleared for the current player, then saves.
            UserInfo.I.playerDataList.dic[Main.I.playerId].ClearStage(Main.I.playStageId, Main.I.playSubStageIndex);
            UserInfo.I.SaveData();

            SoundManager.I.PlaySound("FX_GetPotion");

        }
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }

    /// <summary>
    /// The typed command is cleared each time the dialog is opened or closed.
    /// </summary>
    public override void Enable(bool enable_)
	{
		base.Enable(enable_);
        
        inputField.text = string.Empty;
	}
}
