/*
 * Exit confirmation: resume or Escape closes the dialog, and the exit button hands over to
 * Main.I.GameExit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameExitDlg: UIDialogBase
{
	// Use this for initialization
	void Start()
    {
	}

	protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Escape acts as resume rather than exit.
    /// </summary>
    protected override void OnEscapeClick()
    {
        OnResumeBtnClick();
    }

	public void OnResumeBtnClick()
    {
        Enable(false);
    }

    public void OnExitBtnClick()
    {
        Main.I.GameExit();
    }

    public override void Enable(bool enable_)
	{
		base.Enable(enable_);
	}
}
