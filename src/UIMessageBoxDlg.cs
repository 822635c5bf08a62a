/*
 * A message box with two modes: the three-argument Enable shows a single OK button, and the
 * four-argument one shows Yes and No. Each button handler runs its stored callback, if any, and
 * then closes the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBoxDlg : UIDialogBase
{
	public Button yesButton;
	public Button noButton;
	public Button okButton;
	public Text messageText;

	Action _yesAction;
	Action _noAction;
	Action _okAction;

	void Start()
	{
	}

	protected override void Update()
	{
		base.Update();
	}

	public void OnOkBtnClick()
	{
		// The callback runs before Enable(false), while the box is still open.
		if (_okAction != null)
		{
			_okAction();
		}

		Enable(false);
	}

	public void OnYesBtnClick()
	{
		if (_yesAction != null)
		{
			_yesAction();
		}
		Enable(false);
	}

	public void OnNoBtnClick()
	{
		if (_noAction != null)
		{
			_noAction();
		}
		Enable(false);
	}

	public void Enable(bool enable_, string message_, Action ok_action)
	{
		Enable(enable_, message_, null, null, ok_action);

	}

	public void Enable(bool enable_, string message_, Action yes_action, Action no_action)
	{
		Enable(enable_, message_, yes_action, no_action, null);
	}

	void Enable(bool enable_, string message_, Action yes_action, Action no_action, Action ok_action)
	{
		base.Enable(enable_);

		// Text and callbacks are only replaced on opening; closing leaves the last callbacks
		// stored.
		if (enable == true)
		{
			messageText.text = message_;
			_yesAction = yes_action;
			_noAction = no_action;
			_okAction = ok_action;

			// Yes and No appear if either callback is given. Passing both as null falls back to
			// the OK button, the same result as the three-argument overload.
			if (_yesAction != null || _noAction != null)
			{
				yesButton.gameObject.SetActive(true);
				noButton.gameObject.SetActive(true);
				okButton.gameObject.SetActive(false);
			}
			else
			{
				yesButton.gameObject.SetActive(false);
				noButton.gameObject.SetActive(false);
				okButton.gameObject.SetActive(true);
			}
		}
	}
}
