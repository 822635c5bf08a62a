/*
 * Artifact detail popup opened from the inventory. Enable records a slot index and shows either
 * equip or remove, depending on whether the artifact is already equipped. Equipping places the
 * artifact in the first unlocked empty equipment slot. Both actions then recompute stats with
 * SetValue, save, refresh the inventory and close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInventoryPopupDlg: UIDialogBase
{
    public GameObject equipBtn;
    public GameObject removeBtn;

    public UIArtifactIcon artifactIcon;
    public Text nameText;
    public Text descriptionText;

    /// <summary>
    /// Set by Enable; the equip button reads it as an index into obtainArtifactDataList, and the
    /// remove button as an index into equipArtifactDataArray.
    /// </summary>
    int _slotIndex;

	// Use this for initialization
	void Start()
    {
	}

    public void OnEquipBtnClick()
    {
        UserInfo.PlayerData userData = UserInfo.I.playerDataList.dic[Main.I.playerId];

        UserInfo.ObtainArtifactData obtainArtifactData = userData.obtainArtifactDataList.list[_slotIndex];

        // The allArtifactOpen cheat lets an artifact that has not been obtained be equipped.
        if (obtainArtifactData.obtain || UICommandDlg.allArtifactOpen)
        {
            for (int i = 0; i < userData.equipArtifactDataArray.Length; ++i)
            {
                UserInfo.EquipArtifactData equipArtifactData = userData.equipArtifactDataArray[i];

                // Locked slots and slots with a non-zero artifactId are skipped; the first
                // remaining slot takes the artifact, and the method returns.
                if (!equipArtifactData.unlock)
                    continue;

                if (equipArtifactData.artifactId != 0)
                    continue;

                equipArtifactData.artifactId = obtainArtifactData.artifactId;
                userData.SetValue();
                userData.SaveData();
                PlayerPrefs.Save();
                MainUIManager.I.inventoryDlg.UpdateSlot();
                OnEscapeClick();

                return;
            }
        }

        // Reached when the artifact is not available or every slot is locked or full; shows text
        // 1010007 in the message box.
        MainUIManager.I.messageBoxDlg.Enable(true, Main.I.textTable.list.dic[1010007].text, null);
    }

    public void OnRemoveBtnClick()
    {
        UserInfo.PlayerData userData = UserInfo.I.playerDataList.dic[Main.I.playerId];

        UserInfo.EquipArtifactData equipArtifactData = userData.equipArtifactDataArray[_slotIndex];

        // A locked or already empty slot is left unchanged, but the popup still closes.
        if (equipArtifactData.unlock && equipArtifactData.artifactId != 0)
        {
            equipArtifactData.artifactId = 0;
            userData.SetValue();
            userData.SaveData();
            PlayerPrefs.Save();
            MainUIManager.I.inventoryDlg.UpdateSlot();
        }

        OnEscapeClick();
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }

    public void Enable(bool enable_, int slot_index, int artifact_id)
    {
        base.Enable(enable_);

        if (enable)
        {
            _slotIndex = slot_index;

            // Exactly one of the equip and remove buttons is shown, chosen by whether the player
            // already has this artifact equipped.
            if (UserInfo.I.playerDataList.dic[Main.I.playerId].IsArtifactEquip(artifact_id))
            {
                equipBtn.SetActive(false);
                removeBtn.SetActive(true);
            }
            else
            {
                equipBtn.SetActive(true);
                removeBtn.SetActive(false);
            }

            artifactIcon.SetArtifact(artifact_id);
            nameText.text = Main.I.textTable.list.dic[Main.I.artifactTable.list.dic[artifact_id].nameId].text;
            // Uses the same "[V]" and "[P]" replacement as the gain dialog, filled from the
            // artifact's value and percent.
            descriptionText.text = Main.I.textTable.list.dic[Main.I.artifactTable.list.dic[artifact_id].descriptionId].text.Replace("[V]", Main.I.artifactTable.list.dic[artifact_id].value.value.ToString())
                                                                                                       .Replace("[P]",Main.I.artifactTable.list.dic[artifact_id].percent.value.ToString());
        }
    }
}
