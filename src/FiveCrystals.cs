/*
 * A rewarded-video button that gives 5 crystals at most once every freeCD seconds. A click opens a
 * confirmation, and AdsYes hooks the video events and shows the video. AfterAds opens the prize
 * and stores the time. Update works out the cooldown each frame from that time and shows or hides
 * the fader.
 */
using System;
using UnityEngine;

public class FiveCrystals : MonoBehaviour {

    public GameObject fader;

    public UILabel cdText;

    public float cd;
    private float pastTime;
    public GameObject confirmation;
    public float freeCD = 3600;

    public static double Timestamp(DateTime dateTime)
    {
        // Seconds since a fixed reference date.
        return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
    }
    

    void AbortedAds()
    {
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

    void AfterAds()
    {
        PrizeMenu.Instance.OpenMe(0, 5, 1.0f);

        PlayerPrefs.SetFloat("FiveCrystalsCD", (float) Timestamp(DateTime.Now));

        // Both handlers remove both subscriptions, so each video result is handled once and later
        // clicks don't add extra calls.
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    // ReSharper disable once InconsistentNaming
    void OnClick()
    {
        confirmation.SetActive(true);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    // Update is called once per frame
    void Update () {
        pastTime = PlayerPrefs.GetFloat("FiveCrystalsCD", 3600);
        // With no stored time, the default puts cd far below zero; a video watched 600 s ago
        // leaves 3600 - 600 = 3000 s.
        cd = freeCD - ((float)Timestamp(DateTime.Now) - pastTime);


        if (cd <= 0)
        {
            fader.gameObject.SetActive(false);
        }
        else
        {
            fader.gameObject.SetActive(true);
        }

        cdText.text = UIController.Instance.TimeParser(cd);
    }
}
