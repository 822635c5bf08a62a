/*
 * Options dialog for sound, Google Play Games sign-in, help, reviews and version display. Opening
 * it refreshes the toggles and sign-in buttons from saved options and Social.localUser. While the
 * Game scene is loaded, it also pauses the game on open and resumes it on close. Help and review
 * requests go to whichever scene's UI manager is active, Main or Game.
 */
using GooglePlayGames;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIOptionDlg : UIDialogBase
{
	public Toggle bgmToggle;
	public Toggle fxSoundToggle;
	public Button helpButton;
	public Button googleLoginButton;
	public Button googleLogoutButton;
	public Text versionText;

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

		// Only in the Game scene is GameManager paused; the matching resume is in DisableEndEvent.
		if (Application.loadedLevelName.Equals("Game") == true)
		{
			GameManager.I.Pause(true);
		}
	}

	protected override void DisableEndEvent()
	{
		base.DisableEndEvent();

		if (Application.loadedLevelName.Equals("Game") == true)
		{
			GameManager.I.Pause(false);
		}
	}

	public void OnBgmToggleValueChanged()
	{
		// Options are stored as 1 or 0 and saved on each change.
		Main.I.optionData.bgmOn = bgmToggle.isOn ? 1 : 0;
		Main.I.optionData.SaveData();

		if (Main.I.optionData.bgmOn == 0)
		{
			SoundManager.I.StopBgm();
		}
		else
		{
			SoundManager.I.PlayBgm();
		}

		SoundManager.I.PlaySound("UI_ButtonClick");
	}

	public void OnFxSoundToggleValueChanged()
	{
		Main.I.optionData.fxSoundOn = fxSoundToggle.isOn ? 1 : 0;
		Main.I.optionData.SaveData();

		SoundManager.I.PlaySound("UI_ButtonClick");
	}

	public void OnGooglePlayGameServiceLogin()
	{
		// Input is blocked and a wait message shown until the authentication callback arrives. The
		// callback restores both whether or not sign-in succeeded.
		MainUIManager.I.eventSystem.SetActive(false);
		MainUIManager.I.waitMessage.SetActive(true);

		Social.localUser.Authenticate((bool success) => {
			MainUIManager.I.eventSystem.SetActive(true);
			MainUIManager.I.waitMessage.SetActive(false);

			// On failure the login and logout buttons are left as they were.
			if (success == true)
            {
				googleLoginButton.gameObject.SetActive(false);
				googleLogoutButton.gameObject.SetActive(true);
				MainUIManager.I.googlePlayGameButton.gameObject.SetActive(true);
			}
        });
	}

	public void OnGooglePlayGameServiceLogout()
	{
		// The buttons swap right after SignOut is called, without waiting on any result.
		PlayGamesPlatform.Instance.SignOut();
		googleLoginButton.gameObject.SetActive(true);
		googleLogoutButton.gameObject.SetActive(false);
		MainUIManager.I.googlePlayGameButton.gameObject.SetActive(false);
	}

	public void OnHelpBtnClick()
	{
		if (Application.loadedLevelName.Equals("Main") == true)
		{
			MainUIManager.I.helpDlg.Enable(true);
		}
		else if (Application.loadedLevelName.Equals("Game") == true)
		{
			GameUIManager.I.helpDlg.Enable(true);
		}
	}

	public void OnReviewBtnClick()
	{
		if (Application.loadedLevelName.Equals("Main") == true)
		{
			// Shows a Yes/No box with GoReview as the Yes action and no No action.
			MainUIManager.I.messageBoxDlg.Enable(true, Main.I.textTable.list.dic[1010009].text, GoReview, null);
		}
		else if (Application.loadedLevelName.Equals("Game") == true)
		{
			GameUIManager.I.messageBoxDlg.Enable(true, Main.I.textTable.list.dic[1010009].text, GoReview, null);
		}

	}

    private void GoReview()
    {
        // Android opens the store app's page; other platforms open the web store page.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.zentatec.comebackstronger");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.zentatec.comebackstronger");
        }
    }

    public void OnCloseBtnClick()
	{
		OnEscapeClick();
	}

	public override void Enable(bool enable_)
	{
		base.Enable(enable_);

		if (enable_ == true)
		{

			// Any saved value other than 1 shows as off.
			bgmToggle.isOn = Main.I.optionData.bgmOn == 1 ? true : false;
			fxSoundToggle.isOn = Main.I.optionData.fxSoundOn == 1 ? true : false;

			// Exactly one of login and logout is shown, chosen by current authentication.
			googleLoginButton.gameObject.SetActive(!Social.localUser.authenticated);
			googleLogoutButton.gameObject.SetActive(Social.localUser.authenticated);

			// Sign-in can only be changed from the Main scene; elsewhere the buttons show the
			// state but cannot be clicked.
			if (Application.loadedLevelName.Equals("Main") == true)
			{
				googleLoginButton.interactable = true;
				googleLogoutButton.interactable = true;
			}
			else
			{
				googleLoginButton.interactable = false;
				googleLogoutButton.interactable = false;
			}

			

			versionText.text = Main.I.GetVersion();
		}
	}
}
