/*
 * Game-scene HUD panel for the player. Start fills the equipped-artifact icons once. Update
 * redraws HP, MP and EXP bars, level, stats and a stat-point notice every frame from
 * GameManager.I.player. CheckActiveArtifect lets other code flash the icon of an equipped
 * artifact.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfoWindow : MonoBehaviour
{
	public UIArtifactEquipIcon[] artifactEquipIconArray;
	public Image playerHp;
	public Image playerMp;
	public Image playerExp;
	public Text playerLevelText;
	public Text playerExpText;
	public Text playerHpText;
	public Text playerMpText;
	public Text newText;
	public Text atkText;
	public Text defText;
	public Text crtText;

	void Start()
	{
		// Assumes the icon array is no longer than equipArtifactDataArray; icon i shows equip slot
		// i.
		for (int i = 0; i < artifactEquipIconArray.Length; i++)
		{
			artifactEquipIconArray[i].SetAtrifact(GameManager.I.player.userPlayerData.equipArtifactDataArray[i].artifactId);
		}
	}

	void Update()
	{
		PlayerTable.PlayerData player_data = Main.I.playerTable.list.dic[Main.I.playerId];
		UserInfo.PlayerData user_player_data = GameManager.I.player.userPlayerData;

		playerHp.fillAmount = GameManager.I.player.hp.value / user_player_data.maxHp.value;
		playerMp.fillAmount = GameManager.I.player.mp.value / user_player_data.maxMp.value;
		// EXP is capped at maxExp so the bar never overfills, and the float cast keeps the
		// division fractional.
		playerExp.fillAmount = (float)Mathf.Min(user_player_data.exp.value, user_player_data.maxExp.value) / user_player_data.maxExp.value;
		playerLevelText.text = user_player_data.level.value.ToString();

		if (user_player_data.level.value < player_data.maxLevel.value)
		{
			// The percentage is truncated, not rounded: a fill of 0.456 shows 45%.
			playerExpText.text = ((int)(playerExp.fillAmount * 100)).ToString() + "%";
		}
		else
		{
			playerExpText.text = "MAX";
		}

		playerHpText.text = GameManager.I.player.hp.value.ToString("#,##0") + "/" + user_player_data.maxHp.value.ToString("#,##0");
		playerMpText.text = GameManager.I.player.mp.value.ToString("#,##0") + "/" + user_player_data.maxMp.value.ToString("#,##0");

		newText.enabled = user_player_data.statPoint.value > 0 ? true : false;

		if (newText.enabled == true)
		{
			// While points are unspent, the text flashes between red and yellow using Util.T(2) as
			// the blend factor.
			newText.color = Color.Lerp(Color.red, Color.yellow, Util.T(2));
		}

		atkText.text = user_player_data.attack.value.ToString("#,##0.##");
		defText.text = user_player_data.defence.value.ToString("#,##0.##");
		crtText.text = user_player_data.critical.value.ToString("#,##0.##") + "%";
	}

	public void OnCharacterBtnClick()
	{
		GameUIManager.I.characterDlg.Enable(true);
	}

	public void CheckActiveArtifect(int artifact_id)
	{
		for (int i = 0; i < artifactEquipIconArray.Length; i++)
		{
            // Only the first icon with a matching id plays its effect.
            if (artifactEquipIconArray[i].artifactId == artifact_id)
            {
                artifactEquipIconArray[i].ShowEffect();
                break;
            }
        }
    }
}
