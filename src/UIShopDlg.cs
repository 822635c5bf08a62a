/*
 * Shop dialog that sells HP and MP potions for jewelry and gives a random gold or crystal reward
 * for watching a rewarded ad. Update refreshes prices, counts, button states and a cooldown label
 * every frame. CheckAdReady caches ad readiness in isAdsReady when the dialog is enabled. The ad
 * button also needs Main.I.shopAdsTime to reach 300 seconds, and a finished ad resets it to zero.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UIShopDlg : UIDialogBase
{
	public Button hpPotionBuyButton;
	public Button mpPotionBuyButton;
	public Button freeGetMoneyButton;
	public Text hpPotionCountText;
	public Text mpPotionCountText;
	public Text hpPotionPriceText;
	public Text mpPotionPriceText;
	public Text adStateText;

	public bool isAdsReady { get; private set; }

	void Start()
	{
	}

	protected override void Update()
	{
		base.Update();

		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];

		// These prices must match the amounts subtracted in the buy handlers, 3 and 2.
		int hp_price = 3;
		int mp_price = 2;
		// Seconds left on the ad cooldown; e.g. shopAdsTime 175 leaves 125, shown as 02:05.
		float ad_after = Mathf.Max(0, 300f - Main.I.shopAdsTime);

		hpPotionBuyButton.interactable = UserInfo.I.jewelry.value >= hp_price ? true : false;
		mpPotionBuyButton.interactable = UserInfo.I.jewelry.value >= mp_price ? true : false;
		freeGetMoneyButton.interactable = IsAdEnable();

		hpPotionCountText.text = player_data.hpPotion.value.ToString("#,##0");
		mpPotionCountText.text = player_data.mpPotion.value.ToString("#,##0");
		hpPotionPriceText.text = hp_price.ToString("#,##0");
		mpPotionPriceText.text = mp_price.ToString("#,##0");

		if (isAdsReady == false)
		{
			adStateText.text = "<color=yellow>No AD</color>";
		}
		else if (ad_after > 0)
		{
			int min = (int)ad_after / 60;
			int sec = (int)ad_after % 60;

			adStateText.text = min.ToString("00") + ":" + sec.ToString("00");
		}
		else
		{
			adStateText.text = string.Empty;
		}
	}

	public void OnHpPotionBuyBtnClick()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
		// This handler is reached only while Update leaves the button interactable, that is, while
		// jewelry is at least 3.
		UserInfo.I.jewelry.value -= 3;
		player_data.hpPotion.value += 1;
		UserInfo.I.SaveData();
	}

	public void OnMpPotionBuyBtnClick()
	{
		UserInfo.PlayerData player_data = UserInfo.I.playerDataList.dic[Main.I.playerId];
		UserInfo.I.jewelry.value -= 2;
		player_data.mpPotion.value += 1;
		UserInfo.I.SaveData();
	}

	public void OnFreeGetMoneyBtnClick()
	{
		// VungleAdsHelper is tried first; otherwise the UnityAdsHelper zone is used. Both report
		// to OnShowAd, and if neither is ready nothing happens.
		if (VungleAdsHelper.IsReady() == true)
			VungleAdsHelper.PlayAd(OnShowAd);
		else if (UnityAdsHelper.isReady("rewardedVideoZone") == true)
		{
			UnityAdsHelper.ShowAd(OnShowAd, "rewardedVideoZone", true);
		}
	}

	void OnShowAd(ShowResult result)
	{
		// Skipped or failed ads give nothing and keep the cooldown running.
		if (result == ShowResult.Finished)
		{
			if (Util.GetPercent() < 50)
			{
				// Gold scales with player level: a roll of 10 at level 5 gives 10 * 10 * 5 = 500.
				int gold = Util.RandomMinMax(8, 12) * 10 * UserInfo.I.playerDataList.dic[Main.I.playerId].level.value;
				UserInfo.I.gold.value += gold;
				UserInfo.I.SaveData();

				string msg = Main.I.textTable.list.dic[1010010].text.Replace("[V]", gold.ToString("#,##0"));
				MainUIManager.I.messageBoxDlg.Enable(true, msg, null);
			}
			else
			{
				int crystal = Util.RandomMinMax(3, 5);
				UserInfo.I.jewelry.value += crystal;
				UserInfo.I.SaveData();

				string msg = Main.I.textTable.list.dic[1010011].text.Replace("[V]", crystal.ToString("#,##0"));
				MainUIManager.I.messageBoxDlg.Enable(true, msg, null);
			}

			Main.I.shopAdsTime = 0;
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
			CheckAdReady();
		}
	}

	public void CheckAdReady()
	{
		// Checked once per opening, so the No AD label does not change while the dialog stays
		// open.
		isAdsReady = UnityAdsHelper.isReady("rewardedVideoZone") || VungleAdsHelper.IsReady();
	}

	public bool IsAdEnable()
	{
        return isAdsReady && Main.I.shopAdsTime >= 300f;
	}
}
