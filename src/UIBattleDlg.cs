/*
 * Dialog for entering one stage. Enable(true, stageId) loads the stage's table entry and fills the
 * boss image and the reward gold. It also fills one slot per stage artifact, with a check mark
 * when the player has obtained it. When the base enable event ends, one toggle button is built per
 * sub-stage, preselecting the sub-stage after the last cleared one, and the list is scrolled
 * toward it. OnBattleBtnClick stores the stage and the toggled sub-stage on Main and loads the
 * "Game" scene. DisableEndEvent destroys the buttons and icons created, so each opening starts
 * from empty lists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBattleDlg : UIDialogBase
{
    public int stageId { get; private set; }

    public StageTable.StageData stageData { get; private set; }

    public GameObject artifactIconPrefab;
    public GameObject stageButtonPrefab;
    public GameObject[] artifactSlotArray;
    public GameObject[] checkIconArray;
    public ScrollRect stageListScrollRect;
    public SingleImage bossImage;
    public Text goldText;

    /// <summary>
    /// Kept in sub-stage order, so a button's position in the list is its sub-stage index.
    /// </summary>
    [HideInInspector]
    public List<UIStageButton> stageButtonList = new List<UIStageButton>();

    private List<UIArtifactIcon> _artifactIconList = new List<UIArtifactIcon>();


    void Start()
    {
    }
    
    protected override void Update()
    {
        base.Update();
    }

    public void OnBattleBtnClick()
    {
        Main.I.playStageId = stageId;

        // If no toggle is on, playSubStageIndex keeps whatever value it already had.
        for (int i = 0; i < stageButtonList.Count; i++)
        {
            if (stageButtonList[i].toggle.isOn)
            {
                Main.I.playSubStageIndex = i;
                break;
            }
        }

        MainManager.I.LoadLevel("Game");
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }

    public void OnArtifactSlotPointerDown(int slot_index)
    {
        UIArtifactIcon artifact_icon = artifactSlotArray[slot_index].GetComponentInChildren<UIArtifactIcon>();

        // A tooltip is shown only for an icon tinted exactly white; any other tint skips it.
        if (artifact_icon.icon.image.color != Color.white)
            return;

        ArtifactTable.ArtifactData artifact_data = Main.I.artifactTable.list.dic[artifact_icon.artifactId];

        // The tooltip sits 30 units above the slot and shows the name, a blank line, then the
        // description with [V] and [P] replaced by the artifact's value and percent.
        Vector3 position = artifactSlotArray[slot_index].transform.position + new Vector3(0, 30.0f, 0);
        string description = Main.I.textTable.list.dic[artifact_data.nameId].text + "\n\n" + Main.I.textTable.list.dic[artifact_data.descriptionId].text.Replace("[V]", artifact_data.value.value.ToString()).Replace("[P]", artifact_data.percent.value.ToString());
        MainUIManager.I.tooltipWindow.Enable(true, position, description, 300.0f, 0.0f, UITooltipWindow.Type.TOP);
    }

    public void OnArtifactSlotPointerUp()
    {
        MainUIManager.I.tooltipWindow.Enable(false);
    }

    protected override void EnableEndEvent()
    {
        base.EnableEndEvent();

        CreateStageButton();
    }

    protected override void DisableEndEvent()
    {
        // Removes what CreateStageButton and Enable instantiated, so reopening does not add
        // duplicate buttons or icons.
        ClearStageButton();

        ClearArtifactIcon();

        base.DisableEndEvent();
    }

    private void CreateStageButton()
    {
        UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
        UserInfo.ClearStageData clear_stage_data = player_data.clearStageDataList.dic[stageId];

        int sub_stage_index = 0;

        // Ends on the sub-stage after the last cleared one, clamped to the last: with 3 sub-stages
        // and clears {1,1,0}, i=1 gives 2; all cleared gives min(3,2)=2; none cleared stays 0.
        for (int i = 0; i < clear_stage_data.subStageClearList.Count; i++)
        {
            if (clear_stage_data.subStageClearList[i] == 1)
            {
                sub_stage_index = Mathf.Min(i + 1, stageData.subStageDataList.list.Count - 1);
            }
        }

        for (int i = 0; i < stageData.subStageDataList.list.Count; i++)
        {
            var obj = Instantiate(stageButtonPrefab);
            RectTransform transform = obj.GetComponent<RectTransform>();
            transform.SetParent(stageListScrollRect.content.transform);

            transform.anchoredPosition3D = Vector3.zero;
            transform.localScale = Vector3.one;

            UIStageButton stage_button = obj.GetComponent<UIStageButton>();
            stage_button.Init(stageId, i);

            stage_button.toggle.group = stageListScrollRect.content.GetComponent<ToggleGroup>();
            // Only the preselected button starts on; sharing the content's ToggleGroup turns the
            // others off when one is picked.
            stage_button.toggle.isOn = (sub_stage_index == i) ? true : false;

            stageButtonList.Add(stage_button);
        }

        StartCoroutine("SetStageListNormalizedPosition", sub_stage_index);
    }

    private IEnumerator SetStageListNormalizedPosition(int sub_stage_index)
    {
        // Wait one frame so the scroll position is set after the frame in which the buttons were
        // added.
        yield return null;

        // The list scrolls only with more than 5 buttons at 85 units each: 10 buttons and index 3
        // give totalHeight 425, ratio 255/425 = 0.6, so position 0.4; large indexes clamp to 0,
        // the bottom.
        if ((sub_stage_index > 0) && (stageListScrollRect.content.childCount > 5))
        {
            float height = 85.0f;
            float totalHeight = height * (stageListScrollRect.content.childCount - 5);
            stageListScrollRect.verticalNormalizedPosition = 1.0f - Mathf.Min(1.0f, ((sub_stage_index * height) / totalHeight));
        }
        else
        {
            stageListScrollRect.verticalNormalizedPosition = 1.0f;
        }
    }

    private void ClearStageButton()
    {
        for (int i = 0; i < stageButtonList.Count; i++)
        {
            Destroy(stageButtonList[i].gameObject);
        }

        stageButtonList.Clear();
    }

    private void ClearArtifactIcon()
    {
        for (int i = 0; i < _artifactIconList.Count; i++)
        {
            Destroy(_artifactIconList[i].gameObject);
        }

        _artifactIconList.Clear();
    }

    public void Enable(bool enable_, int stage_id)
    {
        base.Enable(enable_);

        stageId = stage_id;

        if (enable)
        {
            UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

            stageData = Main.I.stageTable.list.dic[stageId];

            bossImage.SetImage(stageData.bossId);

            var clear_stage_data = player_data.clearStageDataList.dic[stageId];

            // A getReward of 1 shows "0G" for this stage, otherwise the table's gold with
            // thousands separators.
            if (clear_stage_data.getReward == 1)
            {
                goldText.text = "0G";
            }
            else
            {
                goldText.text = stageData.gold.value.ToString("#,##0") + "G";
            }

            int artifact_count = 0;

            // Slots beyond the stage's artifact count are hidden; each shown slot gets a new icon,
            // tracked in _artifactIconList so ClearArtifactIcon can destroy it later.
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

                    if (player_data.obtainArtifactDataList.dic[artifact_id].obtain)
                    {
                        checkIconArray[i].SetActive(true);
                    }
                    else
                    {
                        checkIconArray[i].SetActive(false);
                    }

                    artifact_count++;
                }
                else
                {
                    artifactSlotArray[i].SetActive(false);
                }
            }

            // Centers the shown slots 56 apart: 3 artifacts start at -56, giving -56, 0 and 56;
            // hidden slots are skipped and take no position.
            float width = 56.0f;
            float x = -((artifact_count - 1) * width / 2.0f);

            for (int i = 0; i < artifactSlotArray.Length; i++)
            {
                if (!artifactSlotArray[i].activeSelf)
                    continue;

                RectTransform transform = artifactSlotArray[i].GetComponent<RectTransform>();
                transform.anchoredPosition = new Vector2(x, 0);

                x += width;
            }
        }
    }
}
