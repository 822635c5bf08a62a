/*
 * Shows the wanted-boss list for the current player. When the last cleared stage still has its
 * reward unclaimed, it plays a short claim effect that pays it. Start finds the last cleared
 * stage, scrolls the list to it and, if needed, blocks UI input and starts the effect. Update then
 * walks the effect through three timed steps kept in _step and _stepTime, and SetStep resets the
 * timer at each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMonsterList : MonoBehaviour
{
	public ScrollRect wantedScrollRect;
	public Image completeEffect;

	bool _completeEffect;
	int _step;
	float _stepTime;
	int _lastStageIndex = -1;

	void Start()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

		// Keeps the highest index whose stageClear is 1, or -1 when none is cleared.
		for (int i = 0; i < player_data.clearStageDataList.list.Count; i++)
		{
			if (player_data.clearStageDataList.list[i].stageClear == 1)
			{
				_lastStageIndex = i;
			}
		}

		if (_lastStageIndex > 0 && wantedScrollRect.content.childCount > 3)
		{
			// Only the width of childCount - 3 items is scrollable. Example: 6 children give 1290.
			// A last cleared index of 2 scrolls to 1/3 while its reward is unclaimed (one item
			// earlier) and to 2/3 once it is claimed.
			float item_width = 430;
			float content_width = item_width * (wantedScrollRect.content.childCount - 3);
			if (_lastStageIndex >= 0 && player_data.clearStageDataList.list[_lastStageIndex].getReward == 0)
			{
				wantedScrollRect.horizontalNormalizedPosition = Mathf.Min(1f, (_lastStageIndex - 1) * item_width / content_width);
			}
			else
			{
				wantedScrollRect.horizontalNormalizedPosition = Mathf.Min(1f, (_lastStageIndex - 0) * item_width / content_width);
			}
		}
		else
		{
			wantedScrollRect.horizontalNormalizedPosition = 0;
		}

		if (_lastStageIndex >= 0 && player_data.clearStageDataList.list[_lastStageIndex].getReward == 0)
		{
			_completeEffect = true;
			// Input stays off until the reward is paid in step 2.
			MainUIManager.I.eventSystem.SetActive(false);
			SetStep(0);
		}
	}

	void Update()
	{
		if (_completeEffect == true)
		{
			_stepTime += Time.deltaTime;

			if (_step == 0)
			{
				// Step 0: after 0.5 s, shows the effect at double size over that boss's complete
				// image.
				if (_stepTime >= 0.5f)
				{
					completeEffect.gameObject.SetActive(true);
					UIBossWanted boss_wanted = wantedScrollRect.content.GetChild(_lastStageIndex).GetComponent<UIBossWanted>();
					completeEffect.rectTransform.position = boss_wanted.completeImage.rectTransform.position;
					completeEffect.rectTransform.localScale = new Vector3(2, 2, 1);
					SetStep(1);
				}
			}
			else if (_step == 1)
			{
				// Step 1 shrinks the effect from 2x to 1x over 0.3 s; at 0.15 s the scale is 1.5.
				float t = _stepTime / 0.3f;

				if (t < 1)
				{
					completeEffect.rectTransform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), Vector3.one, t);
				}
				else
				{
					completeEffect.rectTransform.localScale = Vector3.one;
					SetStep(2);
					SoundManager.I.PlaySound("FX_Complete");
				}
			}
			else if (_step == 2)
			{
				// Step 2: 0.5 s later, marks the reward taken, adds the stage's gold and saves. It
				// then refreshes every wanted entry and restores input.
				if (_stepTime >= 0.5f)
				{
					completeEffect.gameObject.SetActive(false);
					UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
					player_data.clearStageDataList.list[_lastStageIndex].getReward = 1;

					int gold = Main.I.stageTable.list.dic[player_data.clearStageDataList.list[_lastStageIndex].stageId].gold.value;
					UserInfo.I.gold.value += gold;
					UserInfo.I.SaveData();
					SoundManager.I.PlaySound("FX_Gold");

					// [V] in the text is replaced by the formatted gold, e.g. 1500 as 1,500.
					string msg = Main.I.textTable.list.dic[1010008].text.Replace("[V]", gold.ToString("#,##0"));
					MainUIManager.I.messageBoxDlg.Enable(true, msg, null);

					for (int i = 0; i < wantedScrollRect.content.childCount; i++)
					{
						UIBossWanted boss_wanted = wantedScrollRect.content.GetChild(i).GetComponent<UIBossWanted>();
						boss_wanted.UpdateState();
					}

					_completeEffect = false;
					MainUIManager.I.eventSystem.SetActive(true);

					SetStep(0);
				}
			}
		}
	}

	void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0;
	}
}
