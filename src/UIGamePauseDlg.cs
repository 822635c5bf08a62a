/*
 * Pause menu: the game stays paused from EnableStartEvent until DisableEndEvent. Resume closes the
 * dialog through the Escape path, and restart and exit are passed to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePauseDlg: UIDialogBase
{
	// Use this for initialization
	void Start()
    {

	}

	protected override void Update()
    {
        base.Update();
    }

    protected override void EnableStartEvent()
    {
        base.EnableStartEvent();

        GameManager.I.Pause(true);
    }

    protected override void DisableEndEvent()
    {
        base.DisableEndEvent();

        GameManager.I.Pause(false);
    }

    public void OnResumeBtnClick()
    {
        OnEscapeClick();
    }

    public void OnRestartBtnClick()
    {
        GameManager.I.Restart();
    }

    public void OnExitBtnClick()
    {
        GameManager.I.Exit();
    }

    public override void Enable(bool enable_)
	{
		base.Enable(enable_);
	}
}
