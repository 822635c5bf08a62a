using UnityEngine;

/// <summary>
/// The dropped artifact in a stage: shows that artifact's image.
/// </summary>
public class ArtifactObject : MonoBehaviour
{
	public SingleSprite icon;

	public int artifactId { get; private set; }

	public void SetArtifact(int artifact_id)
	{
		artifactId = artifact_id;

		icon.SetSprite(artifactId);
	}
}
