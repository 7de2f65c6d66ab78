/*
 * Pays money for time spent away. The current time is saved on pause, quit and destroy. On start
 * or on resume, GoMoney turns the gap into an amount and opens the popup. The player then claims
 * it at its base value, doubled through a rewarded ad, or tripled for crystals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfflineMoney : MonoBehaviour
{
    public Upgrade myUpgrade;

    public GameObject myPopup;
    public UILabel x1;
    public UILabel x2;
    public UILabel x3;
    public UILabel crPrice;

    private int yourMoney;
    public int price = 15;

    public static double Timestamp(DateTime dateTime)
    {
        // Seconds since a fixed reference date, stored as a float under GlobalTime.
        return (dateTime - new DateTime(2018, 10, 10)).TotalSeconds;
    }

    private void SetLabels(int val)
    {
        // The labels show the base amount scaled by the passive multiplier and boost, at one, two
        // and three times.
        float reward = val * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost;
        x1.text = UIController.Instance.MoneyParser(reward);
        x2.text = UIController.Instance.MoneyParser(reward * 2);
        x3.text = UIController.Instance.MoneyParser(reward * 3);
    }

    private IEnumerator GoMoney()
    {
        // The delay puts the calculation after the Start of the objects present at load.
        yield return new WaitForSeconds(0.1f);
        float pastTime = PlayerPrefs.GetFloat("GlobalTime", 0);
        int seconds = (int)((float)Timestamp(DateTime.Now) - pastTime);
        // The gap is capped at one hour plus 15 minutes per upgrade level; level 2 allows 5400
        // seconds.
        if (seconds > 3600 + 900 * myUpgrade.level)
        {
            seconds = 3600 + 900 * myUpgrade.level;
        }
        // A stored time of zero means no time was ever saved, so nothing is paid.
        if (pastTime == 0)
        {
            seconds = 0;
        }
        // Integer division pays 60 per full 30 seconds: 5400 seconds gives 10800, 45 seconds gives
        // 60, and 29 seconds gives 0.
        this.yourMoney = seconds / 30 * 60;
        if (this.yourMoney <= 0 || GameController.Instance.isTutorial)
        {
            this.yourMoney = 0;
        }
        else
        {
            myPopup.SetActive(true);
            UIController.Instance.SetWindowStatus(UIController.Type.OfflineMoney, true);
        }
        this.SetLabels(this.yourMoney);

        Debug.Log("YourMoney: " + yourMoney + " for seconds:" + seconds);
    }

    void Start()
    {
        yourMoney = 0;
        StartCoroutine(GoMoney());
    }

    public void GetX1()
    {
        GameController.Instance.AddOfflineMoney(yourMoney);
    }

    public void GetX2()
    {
        // Handlers are attached before the video is shown and removed by whichever result arrives.
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
        RewardedVideoController.Instance.ShowVideoBanner();        
    }

    private void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    private void AfterAds()
    {
        GameController.Instance.AddOfflineMoney(yourMoney * 2);
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void GetX3()
    {
        // Without enough crystals, the click does nothing.
        if (GameController.Instance.crystals >= price)
        {
            GameController.Instance.SpendCrystals(price);
            GameController.Instance.AddOfflineMoney(yourMoney * 3);
        }
    }

    private void OnApplicationPause(bool pause)
    {        
        if (pause)
        {
            PlayerPrefs.SetFloat("GlobalTime", (float)Timestamp(DateTime.Now));
        }
        else
        {
            // Resuming re-runs Start to recompute the reward, unless the offline popup or the
            // roulette is already open.
            if (!UIController.Instance.CheckWindowStatus(UIController.Type.OfflineMoney) && !UIController.Instance.CheckWindowStatus(UIController.Type.Roulette))
            {
                Start();
            }
        }
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("GlobalTime", (float)Timestamp(DateTime.Now));
    }

    private void OnApplicationFocus(bool focus)
    {
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetFloat("GlobalTime", (float)Timestamp(DateTime.Now));
    }
}
