/*
 * Popup for a newly gained artifact. The game is paused while it is shown, and the two-argument
 * Enable places a fresh icon for the artifact and fills in its name and description from the
 * artifact and text tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGainArtifactDlg : UIDialogBase
{
    public GameObject artifactIconPrefab;

    public GameObject iconSlot;
    public Text nameText;
    public Text descriptionText;

    private GameObject _icon;

	// Use this for initialization
	void Start()
    {
	}

    protected override void Update()
    {
        base.Update();
    }

    public override void Enable(bool enable_)
    {
        base.Enable(enable_);

        // Pauses with the value base.Enable just stored, so opening pauses the game and closing
        // resumes it.
        GameManager.I.Pause(enable);
    }

    public void Enable(bool enable_, int artifact_id)
    {
        Enable(enable_);
        
        if (enable)
        {
            // A new icon is created on every open and parented under iconSlot; the icon of the
            // earlier open is removed.
            Destroy(_icon);
            GameObject icon = Instantiate(artifactIconPrefab);
            _icon = icon;
            RectTransform iconRtf = icon.GetComponent<RectTransform>();
            iconRtf.SetParent(iconSlot.transform);
            iconRtf.anchoredPosition3D = Vector3.zero;
            iconRtf.localScale = Vector3.one;
            icon.GetComponent<SingleImage>().SetImage(artifact_id);

            ArtifactTable.ArtifactData tableData = Main.I.artifactTable.list.dic[artifact_id];
            nameText.text = Main.I.textTable.list.dic[tableData.nameId].text;
            // Placeholders are filled from the table row: "[V]" with value and "[P]" with percent,
            // so value 10 turns "+[V] attack" into "+10 attack".
            descriptionText.text = Main.I.textTable.list.dic[tableData.descriptionId].text.Replace("[V]", tableData.value.value.ToString())
                                                                                           .Replace("[P]",tableData.percent.value.ToString());
        }
    }
}
