/*
 * Shows the go sign and hides it again after more than 5 seconds of unpaused time; SetActive
 * restarts both the timer and the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoSign : MonoBehaviour
{
    float _activeTime;

    public Animator animator { get; private set;}

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (GameManager.I.isPause)
            return;

        _activeTime += Time.deltaTime;

        if (_activeTime > 5.0f)
        {
            SetActive(false);
        }
    }

    public void SetActive(bool active_)
    {
        gameObject.SetActive(active_);

        _activeTime = 0.0f;

        if (active_)
        {
            // Restarts the "GoSign" state on layer 0 from its beginning, even if it was already
            // playing.
            animator.Play("GoSign", 0, 0.0f);
        }
    }

    public void PlaySound()
    {
        SoundManager.I.PlaySound("FX_Go");
    }
}
