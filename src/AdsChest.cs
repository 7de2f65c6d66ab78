/*
 * Drives a rewarded-ad chest with a four-hour cooldown measured from a saved claim time, so the
 * cooldown keeps running while the game is closed. Click opens a confirmation. AdsYes subscribes
 * to the ad result events before showing the video, and AfterAds opens the prize menu and records
 * the claim time.
 */
using System;
using UnityEngine;

public class AdsChest : MonoBehaviour
{
	public UI2DSprite fader;

	public UILabel cdText;

	public UIButton shopButton;

	public GameObject myButton;

	public GameObject light;

	public float cd;

	private float pastTime;

	public GameObject confirmation;

	public float freeCD = 3600f;

	private void Awake()
	{
		// Overrides the serialized default; 14400 seconds is four hours.
		freeCD = 14400f;
	}

	public static double Timestamp(DateTime dateTime)
	{
		// Seconds since a fixed reference date, compared only with values stored by this same
		// method.
		return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
	}

	private void AbortedAds()
	{
		AdMob.OnRewardedVideoShown -= AfterAds;
		AdMob.OnRewardedVideoNotShown -= AbortedAds;
	}

	private void AfterAds()
	{
		PrizeMenu.Instance.OpenMe(1875f, 10, 1f);
		PlayerPrefs.SetFloat("AdsChestCD", (float)Timestamp(DateTime.Now));
		// Both handlers are removed whichever result arrives, so a later ad shown elsewhere does
		// not trigger this chest.
		AdMob.OnRewardedVideoShown -= AfterAds;
		AdMob.OnRewardedVideoNotShown -= AbortedAds;
	}

	public void AdsYes()
	{
		confirmation.SetActive(false);
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
		AdMob.OnRewardedVideoShown += AfterAds;
		AdMob.OnRewardedVideoNotShown += AbortedAds;
		RewardedVideoController.Instance.ShowVideoBanner();
	}

	public void AdsNo()
	{
		confirmation.SetActive(false);
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
	}

	public void Click()
	{
		confirmation.SetActive(true);
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
	}

	private void Update()
	{
		// With no saved claim time, the default makes the elapsed time huge, so the chest starts
		// ready. Example: a claim 3600 seconds ago gives cd 10800 and a fill of 0.75.
		pastTime = PlayerPrefs.GetFloat("AdsChestCD", freeCD);
		cd = freeCD - ((float)Timestamp(DateTime.Now) - pastTime);
		fader.fillAmount = cd / freeCD;
		light.SetActive(cd <= 0f);
		shopButton.isEnabled = cd <= 0f;
		if (cd > 0f)
		{
			cdText.text = UIController.Instance.TimeParser(cd);
		}
		else
		{
			cdText.text = "BONUS";
		}
	}
}
