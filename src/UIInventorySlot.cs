/*
 * Shows one artifact from the player's collection in the inventory. SetSlot builds the icon from
 * the artifactId at slotIndex, then tints it and sets the button by equip and ownership state.
 * OnClick opens the inventory popup for that same slot. All three methods read the current
 * player's record through Main.I.playerId, so slotIndex must be a valid index into
 * obtainArtifactDataList.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInventorySlot : MonoBehaviour
{
	public GameObject artifactIconPrefab;
	public int slotIndex;
	public Button button;
	public UIArtifactIcon artifactIcon { get; private set; }

	void Start()
	{
		SetSlot();
	}

	void Update()
	{
	}

	public void OnClick()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
		UserInfo.ObtainArtifactData obtain_artifact = player_data.obtainArtifactDataList.list[slotIndex];

		MainUIManager.I.inventoryDlg.inventoryPopupDlg.Enable(true, slotIndex, obtain_artifact.artifactId);
	}

	public void SetSlot()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
		UserInfo.ObtainArtifactData obtain_artifact = player_data.obtainArtifactDataList.list[slotIndex];

		// The icon is made only once, so calling SetSlot again refreshes only the tint and button
		// state, not the artifact shown.
		if (artifactIcon == null)
		{
			GameObject artifact_icon_go = GameObject.Instantiate(artifactIconPrefab) as GameObject;
			RectTransform artifact_icon_rect = artifact_icon_go.GetComponent<RectTransform>();
			artifact_icon_rect.SetParent(transform);
			artifact_icon_rect.position = transform.position;
			// Making the icon the first sibling draws it behind the slot's other children.
			artifact_icon_rect.SetAsFirstSibling();
			artifactIcon = artifact_icon_go.GetComponent<UIArtifactIcon>();
			artifactIcon.SetArtifact(obtain_artifact.artifactId);
			button.targetGraphic = artifactIcon.icon.image;
		}

		// 장착중이면.
		if (IsEquip() == true)
		{
			// Equipped takes precedence over owned and shows gray. Obtained or the allArtifactOpen
			// flag gives white. Anything else gives black. The button is disabled in both
			// non-white cases.
			button.enabled = false;
			artifactIcon.icon.image.color = Color.gray;
		}
		else if (obtain_artifact.obtain == true || UICommandDlg.allArtifactOpen == true)
		{
			button.enabled = true;
			artifactIcon.icon.image.color = Color.white;
		}
		else
		{
			button.enabled = false;
			artifactIcon.icon.image.color = Color.black;
		}
	}

	bool IsEquip()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

		for (int i = 0; i < player_data.equipArtifactDataArray.Length; i++)
		{
			UserInfo.EquipArtifactData equip_artifact = player_data.equipArtifactDataArray[i];

			// This needs artifactIcon to exist already, which SetSlot ensures by creating it
			// before calling IsEquip.
			if (equip_artifact.artifactId == artifactIcon.artifactId)
			{
				return true;
			}
		}
		return false;
	}
}
