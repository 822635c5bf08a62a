/*
 * Shows one equipped artifact's icon and can play a short pulse on an overlay image. SetAtrifact
 * shows the object only when the id is in the artifact table. It passes the id to the child icon
 * and hides the overlay, leaving it transparent. ShowEffect turns the overlay on and resets the
 * step and timer. Update then runs phases of 0.3 seconds, alternating fade-in with growth and
 * fade-out with shrinking, and hides the overlay after four phases.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArtifactEquipIcon : MonoBehaviour
{
    public int artifactId { get; private set; }

    public UIArtifactIcon artifactIcon;

    public Image effect;


    void Start()
    {
    }

    void Update()
    {
        if (effect.gameObject.activeSelf)
        {
            _effectTime += Time.deltaTime;

            // Progress through the current 0.3-second phase, e.g. 0.15 s gives 0.5, so an even
            // step shows alpha 0.5 at scale 1.1.
            float alpha = _effectTime / 0.3f;

            if (alpha < 1.0f)
            {
                if (_effectStep % 2 == 0)
                {
                    effect.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), alpha);
                    effect.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.2f, 1.2f, 1.0f), alpha);
                }
                else
                {
                    effect.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), alpha);
                    effect.transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.0f), Vector3.one, alpha);
                }
            }
            else
            {
                // Phase finished: snap to the exact end values, since the last frame's alpha can
                // stop short of 1.
                if (_effectStep % 2 == 0)
                {
                    effect.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    effect.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
                }
                else
                {
                    effect.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    effect.transform.localScale = Vector3.one;
                }

                _effectStep++;

                _effectTime = 0.0f;

                // Four phases make two fade-in/fade-out pulses, about 1.2 s in all; deactivating
                // the overlay ends Update's work until ShowEffect runs again.
                if (_effectStep >= 4)
                {
                    effect.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    effect.transform.localScale = Vector3.one;
                    effect.gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetAtrifact(int artifact_id)
    {
        artifactId = artifact_id;

        if (Main.I.artifactTable.list.dic.ContainsKey(artifactId))
        {
            gameObject.SetActive(true);

            artifactIcon.SetArtifact(artifactId);

            effect.gameObject.SetActive(false);
            effect.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowEffect()
    {
        effect.gameObject.SetActive(true);

        _effectStep = 0;
        _effectTime = 0.0f;
    }

    /// <summary>
    /// Number of finished phases; even means fading in, odd means fading out.
    /// </summary>
    private int _effectStep = 0;
    private float _effectTime = 0.0f;
}
