/*
 * Sets up one sub-stage button from a stage id and sub-stage index: lock state, portrait image,
 * clear check mark and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageButton : MonoBehaviour
{
	public SingleImage stageImage;
	public Toggle toggle;
	public Image checkIcon;
	public Image lockIcon;
	public Text nameText;

	public int subStageIndex { get; private set; }

	void Start()
	{

	}

	void Update()
	{

	}

	public void Init(int stage_id, int sub_stage_index)
	{
		subStageIndex = sub_stage_index;
		// Example: stage_id 90003 with sub-stage index 1 gives the label Stage 3-2.
		int main_stage_num = stage_id - 90000;
		int sub_stage_num = subStageIndex + 1;
		StageTable.StageData stage_data = Main.I.stageTable.list.dic[stage_id];
		// The last sub-stage in the stage's list is the boss.
		bool is_boss = subStageIndex == stage_data.subStageDataList.list.Count - 1 ? true : false;
		
		// A sub-stage unlocks when the allStageOpen flag is set, when it is the first, or when the
		// one before it is cleared. The index-0 test comes first, so subStageIndex - 1 is never
		// read as -1.
		if (UICommandDlg.allStageOpen == true ||
			subStageIndex == 0 ||
			UserInfo.I.playerDataList.dic[Main.I.playerId].clearStageDataList.dic[stage_id].subStageClearList[subStageIndex - 1] == 1)
		{
			if (is_boss == true)
			{
				stageImage.SetImage(StageImageType.BossStagePortrait);
			}
			else
			{
				stageImage.SetImage(StageImageType.StagePortrait);
			}
			toggle.interactable = true;
			lockIcon.enabled = false;
		}
		else
		{
			// Every locked sub-stage uses the boss lock image, boss or not.
			stageImage.SetImage(StageImageType.BossStageLock);
			toggle.interactable = false;
			lockIcon.enabled = true;
		}

		if (UserInfo.I.playerDataList.dic[Main.I.playerId].clearStageDataList.dic[stage_id].subStageClearList[subStageIndex] == 1)
		{
			checkIcon.enabled = true;
		}
		else
		{
			checkIcon.enabled = false;
		}

		if (is_boss == true)
		{
			nameText.text = "Boss Stage";
		}
		else
		{
			nameText.text = "Stage " + main_stage_num.ToString() + "-" + sub_stage_num.ToString();
		}
	}
}
