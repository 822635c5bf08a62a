/*
 * Keeps an artifact id and passes it to its SingleImage so the matching picture is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtifactIcon : MonoBehaviour
{
    public int artifactId { get; private set; }

    public SingleImage icon;


    void Start()
    {
    }

    void Update()
    {
    }

    public void SetArtifact(int artifact_id)
    {
        artifactId = artifact_id;

        icon.SetImage(artifactId);
    }
}
