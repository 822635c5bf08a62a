/*
 * Shows a warning animation and hides itself when it ends. SetActive(true) resets the timer,
 * fetches the Animator and fires the isWarning trigger, and Update deactivates the object once
 * layer 0 is nearly finished, checked from 0.2 s after activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWarningSign : MonoBehaviour
{
    public Image warningText;
    public Animator animator { get; private set; }

    float _activeTime = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _activeTime += Time.deltaTime;

        if (_activeTime >= 0.2f)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
            {
                SetActive(false);
            }
        }
    }

    public void SetActive(bool active_)
    {
        this.gameObject.SetActive(active_);
        warningText.enabled = false;
        _activeTime = 0;

        if (active_)
        {
            animator = this.GetComponent<Animator>();
            animator.SetTrigger("isWarning");
        }
    }
}
