/*
 * Paged help dialog with pages numbered from 1. SetPage shows the matching page object, turns on
 * its toggle, and greys out prev on the first page and next on the last. Each open resets every
 * toggle and returns to page 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHelpDlg: UIDialogBase
{
    public GameObject[] page;
    public Toggle[] pageToggle;
    public Button prevButton;
    public Button nextButton;

    public int currentPage { get; private set;}

	// Use this for initialization
	void Start()
    {
	}

    protected override void Update()
    {
        base.Update();
    }

    public void OnPrevBtnClick()
    {
        SetPage(currentPage - 1);
    }

    public void OnNextBtnClick()
    {
        SetPage(currentPage + 1);
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }

    public override void Enable(bool enable_)
    {
        base.Enable(enable_);

        if (enable)
        {
            for (int i = 0; i < pageToggle.Length; ++i)
            {
               pageToggle[i].isOn = false;					
            }

            SetPage(1);
        }
    }

    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");
    }

    protected override void DisableStartEvent()
    {
        base.DisableStartEvent();

        SoundManager.I.PlaySound("FX_Chains");
    }

    void SetPage(int page_num)
    {
        // Out-of-range numbers are ignored, so prev on page 1 or next on the last page changes
        // nothing; with 4 toggles, SetPage(5) returns at once. pageToggle.Length is the page
        // count, and page is expected to be the same length.
        if (page_num <= 0)
            return;

        if (page_num > pageToggle.Length)
            return;
    
        currentPage = page_num;
    
        pageToggle[currentPage - 1].isOn = true;
    
        for (int i = 0; i < page.Length; ++i)
        {
            if (i == currentPage - 1)
                page[i].SetActive(true);
            else
                page[i].SetActive(false);
        }

        if (currentPage == 1)
            prevButton.interactable = false;
        else
            prevButton.interactable = true;

        if (currentPage == pageToggle.Length)
            nextButton.interactable = false;
        else
            nextButton.interactable = true;
    }
}
