/*
 * Game-over dialog that pauses the game while shown and offers restart, exit, or a revive earned
 * by watching a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOverDlg: UIDialogBase
{
    public Button aliveButton;
    public Text adStateText;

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

    protected override void OnEscapeClick()
    {
        OnExitBtnClick();
    }

    public void OnAliveBtnClick()
    {
        // Unity Ads is tried first and Vungle second; if neither is ready, the click does nothing.
        if (UnityAdsHelper.isReady("rewardedVideoZone"))
        {
            UnityAdsHelper.ShowAd(OnShowAd, "rewardedVideoZone", true);
        }
        else if (VungleAdsHelper.IsReady())
        {
            VungleAdsHelper.PlayAd(OnShowAd);
        }
    }

    public void OnShowAd(UnityEngine.Advertisements.ShowResult result)
    {
        // Only a finished ad revives the player; any other result leaves the dialog open.
        if (result != UnityEngine.Advertisements.ShowResult.Finished)
            return;

        GameManager.I.PlayerAlive();
        Main.I.aliveAdsFlag = false;
        Enable(false);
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

        if (enable_)
        {
            bool isReady = (UnityAdsHelper.isReady("rewardedVideoZone") || VungleAdsHelper.IsReady());

            // The revive button shows only if aliveAdsFlag was true before this open, and the flag
            // is then set true again. A finished ad sets the flag false, so the next game over
            // hides the button and re-arms it for the one after.
            aliveButton.gameObject.SetActive(Main.I.aliveAdsFlag);
            aliveButton.interactable = isReady;

            if (!isReady)
            {
                adStateText.text = "<color=yellow>No AD</color>";
            }
            else
            {
                adStateText.text = string.Empty;
            }

            Main.I.aliveAdsFlag = true;
        }
	}
}
