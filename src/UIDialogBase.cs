/*
 * Base for the game's dialogs. Enable shows or hides the object: for ZOOM or VSLIDE it sets an
 * animator trigger, and for NONE it calls the start and end hooks back to back. EnableStartEvent
 * shows the dialog child, and DisableEndEvent hides both the child and this object. Subclasses
 * override the hooks to pause the game or play sounds, and Escape closes the dialog through
 * Enable(false).
 */
using UnityEngine;

public class UIDialogBase : EscapeKeyProcess
{
    public enum AniType
    {
        NONE,
        ZOOM,
        VSLIDE,
    }

    public AniType aniType;
    public GameObject dialog;
    
    public Animator animater { get; protected set;}

    public bool enable { get; protected set;}

    protected virtual void Awake()
    {
        // The dialog child starts hidden; EnableStartEvent shows it later.
        dialog.SetActive(false);

        animater = GetComponent<Animator>();
    }
	
    // Use this for initialization
	void Start () 
	{

	}

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnEscapeClick()
    {
        Enable(false);
    }

    public virtual void Enable(bool enable_)
    {
        enable = enable_;

        // For animated types only the trigger is set here; this method does not call the hooks, so
        // it does not show the dialog child for them.
        if (enable)
        {
            gameObject.SetActive(true);

            if (aniType == AniType.VSLIDE)
            {
                animater.SetTrigger("verticalSlideIn");
            }
            else if(aniType == AniType.ZOOM)
            {
                animater.SetTrigger("zoomIn");
            }
            else
            {
                EnableStartEvent();
                EnableEndEvent();
            }
        }
        else if(aniType == AniType.VSLIDE)
        {
            animater.SetTrigger("verticalSlideOut");
        }
        else if(aniType == AniType.ZOOM)
        {
            animater.SetTrigger("zoomOut");
        }
        else
        {
            DisableStartEvent();
            DisableEndEvent();
        }
    }

    protected virtual void EnableStartEvent()
    {
        dialog.SetActive(true);
    }

    protected virtual void EnableEndEvent()
    {

    }

    protected virtual void DisableStartEvent()
    {

    }

    protected virtual void DisableEndEvent()
    {
        dialog.SetActive(false);

        gameObject.SetActive(false);
    }
}
