/*
 * Card for one boss stage. Start reads the stage entry for stageId, sets the boss image, and
 * places one artifact icon per stage artifact in the slots, centered. It then calls UpdateState.
 * UpdateState decides open from the table's flag, and unlock from having no prerequisite, the
 * prerequisite's reward being taken, or UICommandDlg.allStageOpen. It then sets tints, check
 * marks, the lock, coming-soon and complete images, the button and the gold text, and it can be
 * called again to refresh. OnClick opens the battle dialog for this stage. The tooltip appears
 * only for white icons, which only unlocked cards have.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBossWanted : MonoBehaviour
{
    public StageTable.StageData stageData { get; private set; }

    public bool unlock { get; private set; }
    public bool open { get; private set; }

    public GameObject artifactIconPrefab;
    public GameObject[] artifactSlotArray;
    public GameObject[] checkIconArray;
    public SingleImage bossImage;
    public Image lockImage;
    public Image comingSoonImage;
    public Image completeImage;
    public Button button;
    public Text goldText;

    public int stageId;

    /// <summary>
    /// An unlockStageId of 0 means the card needs no cleared prerequisite.
    /// </summary>
    public int unlockStageId;

    private List<UIArtifactIcon> _artifactIconList = new List<UIArtifactIcon>();


    void Start()
    {
        UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

        // Preliminary value; the UpdateState call at the end of Start recomputes it, adding the
        // open check and the allStageOpen override.
        unlock = (unlockStageId == 0) || (player_data.clearStageDataList.dic[unlockStageId].getReward == 1) ? true : false;

        stageData = Main.I.stageTable.list.dic[stageId];

        bossImage.SetImage(stageData.bossId);

        int artifact_count = 0;

        // Fills slots in stage artifact order, so index i of _artifactIconList, artifactSlotArray
        // and checkIconArray refer to the same artifact; these icons stay for the card's lifetime.
        for (int i = 0; i < artifactSlotArray.Length; i++)
        {
            if (i < stageData.artifactDataList.list.Count)
            {
                int artifact_id = stageData.artifactDataList.list[i].id;

                artifactSlotArray[i].SetActive(true);

                var obj = Instantiate(artifactIconPrefab);
                RectTransform transform = obj.GetComponent<RectTransform>();
                transform.SetParent(artifactSlotArray[i].transform);

                transform.anchoredPosition3D = Vector3.zero;
                transform.localScale = Vector3.one;

                transform.SetAsFirstSibling();

                UIArtifactIcon artifact_icon = obj.GetComponent<UIArtifactIcon>();
                artifact_icon.SetArtifact(artifact_id);

                _artifactIconList.Add(artifact_icon);

                artifact_count++;
            }
            else
            {
                artifactSlotArray[i].SetActive(false);
            }
        }

        float width = 56.0f;
        // Same centering as the battle dialog: 2 artifacts give x = -28 and 28.
        float x = -((artifact_count - 1) * width / 2.0f);

        for (int i = 0; i < artifactSlotArray.Length; i++)
        {
            if (!artifactSlotArray[i].activeSelf)
                continue;

            RectTransform transform = artifactSlotArray[i].GetComponent<RectTransform>();
            transform.anchoredPosition = new Vector2(x, 0);

            x += width;
        }

        UpdateState();
    }

    void Update()
    {
    }

    public void UpdateState()
    {
        UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

        StageTable.StageData stage_data = Main.I.stageTable.list.dic[stageId];

        // A stage whose open flag is not 1 is never unlocked, even when allStageOpen is set.
        open = stage_data.open == 1 ? true : false;

        if (open)
        {
            unlock = (unlockStageId == 0) || (player_data.clearStageDataList.dic[unlockStageId].getReward == 1) ? true : false;

            if (UICommandDlg.allStageOpen)
            {
                unlock = true;
            }
        }
        else
        {
            unlock = false;
        }

        // 보스 이미지
        if (unlock)
        {
            bossImage.image.color = Color.white;
        }
        else
        {
            bossImage.image.color = new Color(0.2f, 0.2f, 0.2f);
        }

        // 유물 이미지들
        for (int i = 0; i < _artifactIconList.Count; i++)
        {
            // Relies on Start's ordering, so list index i matches the stage's i-th artifact and
            // check icon.
            int artifact_id = stage_data.artifactDataList.list[i].id;

            if (unlock)
            {
                _artifactIconList[i].icon.image.color = Color.white;
            }
            else
            {
                _artifactIconList[i].icon.image.color = Color.black;
            }

            if (player_data.obtainArtifactDataList.dic[artifact_id].obtain)
            {
                checkIconArray[i].SetActive(true);
            }
            else
            {
                checkIconArray[i].SetActive(false);
            }
        }

        // An unopened stage shows both the lock and the coming-soon image, since it is also
        // locked.
        lockImage.enabled = !unlock;
        comingSoonImage.enabled = !open;

        button.interactable = unlock;

        // Applies the same tints again through each slot's child icon; slots with no icon are
        // skipped.
        if (unlock)
        {
            bossImage.image.color = Color.white;

            for (int i = 0; i < artifactSlotArray.Length; i++)
            {
                UIArtifactIcon artifact_icon = artifactSlotArray[i].GetComponentInChildren<UIArtifactIcon>();

                if (artifact_icon != null)
                {
                    artifact_icon.icon.image.color = Color.white;
                }
            }
        }
        else
        {
            bossImage.image.color = new Color(0.2f, 0.2f, 0.2f);

            for (int i = 0; i < artifactSlotArray.Length; i++)
            {
                UIArtifactIcon artifact_icon = artifactSlotArray[i].GetComponentInChildren<UIArtifactIcon>();

                if (artifact_icon != null)
                {
                    artifact_icon.icon.image.color = Color.black;
                }
            }
        }

        // A taken reward shows the complete mark and "0G" in place of the stage's gold.
        if (player_data.clearStageDataList.dic[stageId].getReward == 1)
        {
            completeImage.enabled = true;
            goldText.text = "0G";
        }
        else
        {
            completeImage.enabled = false;
            goldText.text = stage_data.gold.value.ToString("#,##0") + "G";
        }
    }

    public void OnClick()
    {
        MainUIManager.I.battleDlg.Enable(true, stageId);
    }

    public void OnArtifactSlotPointerDown(int slot_index)
    {
        UIArtifactIcon artifact_icon = artifactSlotArray[slot_index].GetComponentInChildren<UIArtifactIcon>();

        // Locked cards have black icons from UpdateState, so they show no tooltip.
        if (artifact_icon.icon.image.color != Color.white)
            return;

        ArtifactTable.ArtifactData artifact_data = Main.I.artifactTable.list.dic[artifact_icon.artifactId];

        Vector3 position = artifactSlotArray[slot_index].transform.position + new Vector3(0, 30.0f, 0);
        string description = Main.I.textTable.list.dic[artifact_data.nameId].text + "\n\n" + Main.I.textTable.list.dic[artifact_data.descriptionId].text.Replace("[V]", artifact_data.value.value.ToString()).Replace("[P]", artifact_data.percent.value.ToString());
        MainUIManager.I.tooltipWindow.Enable(true, position, description, 300.0f, 0.0f, UITooltipWindow.Type.TOP);
    }

    public void OnArtifactSlotPointerUp()
    {
        MainUIManager.I.tooltipWindow.Enable(false);
    }
}
