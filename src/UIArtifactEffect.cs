/*
 * Shows one artifact's icon and name, looked up by id in Main's artifact and text tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtifactEffect : MonoBehaviour
{
	public SingleImage	icon;
	public Text			text;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetArtifact(int artifact_id)
	{
		ArtifactTable.ArtifactData data = Main.I.artifactTable.list.dic[artifact_id];

		icon.SetImage(artifact_id);
		text.text = Main.I.textTable.list.dic[data.nameId].text;

		Vector3 pos = icon.transform.position;
		// Places the icon 20 units left of where centred text of that width begins.
		pos.x = text.transform.position.x - (text.preferredWidth / 2.0f + 20.0f);
		icon.transform.position = pos;
	}
}
