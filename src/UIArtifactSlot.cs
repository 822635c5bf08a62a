/*
 * Shows one of the current player's equip slots in one of three states: locked, unlocked but
 * empty, or holding an artifact. SetSlot reads the player's equip data at slotIndex and builds the
 * icon from the prefab on the first call, reusing it on later calls. It then switches the icon and
 * the lock image for that state. Start calls SetSlot once, and calling it again refreshes the slot
 * after the equip data changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtifactSlot : MonoBehaviour
{
    public UIArtifactIcon artifactIcon { get; private set; }

    public GameObject artifactIconPrefab;

    public Image lockImage;

    public int slotIndex;


    void Start()
    {
        SetSlot();
    }

    void Update()
    {
    }

    public void SetSlot()
    {
        UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
        UserInfo.EquipArtifactData equip_artifact_data = player_data.equipArtifactDataArray[slotIndex];

        // The icon is created only once, so repeated refreshes do not stack duplicate icons;
        // SetAsFirstSibling draws it beneath the slot's other children such as the lock image.
        if (artifactIcon == null)
        {
            GameObject artifact_icon_obj = Instantiate(artifactIconPrefab);
            RectTransform artifact_icon_transform = artifact_icon_obj.GetComponent<RectTransform>();
            artifact_icon_transform.SetParent(transform);
            artifact_icon_transform.position = transform.position;
            artifact_icon_transform.SetAsFirstSibling();

            artifactIcon = artifact_icon_obj.GetComponent<UIArtifactIcon>();
        }

        if (!equip_artifact_data.unlock)
        {
            artifactIcon.gameObject.SetActive(false);

            lockImage.gameObject.SetActive(true);
        }
        else if (equip_artifact_data.artifactId == 0)
        {
            artifactIcon.gameObject.SetActive(false);

            lockImage.gameObject.SetActive(false);
        }
        else
        {
            artifactIcon.gameObject.SetActive(true);

            artifactIcon.SetArtifact(equip_artifact_data.artifactId);

            lockImage.gameObject.SetActive(false);
        }
    }
}
