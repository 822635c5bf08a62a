/*
 * Popup with buttons that open the Google Play Games achievement and leaderboard screens.
 */
using UnityEngine;
using GooglePlayGames;

public class UIGooglePlayGamePopupDlg: UIDialogBase
{
	// Use this for initialization
	void Start()
    {

	}

	public void OnAchievementBtnClick()
    {
	    // Without an authenticated local user, the buttons do nothing.
	    if(Social.localUser.authenticated)
	    {
		    Social.ShowAchievementsUI();
	    }
    }

    public void OnLeaderboardBtnClick()
    {
	    if(Social.localUser.authenticated)
	    {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	    }
    }

    public void OnCloseBtnClick()
    {
        OnEscapeClick();
    }
}
