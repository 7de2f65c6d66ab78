/*
 * Runs a prize wheel whose spins are paid from coins. Coins come from the free timer or AddCoin,
 * and spins can also be bought with an ad or 3 crystals. ApplyRotation picks a prize by weighted
 * chance, tweens the wheel to that prize's angle and locks the buttons. Update waits for the tween
 * to stop, restores the buttons for the remaining coins and hands over the prize once, through
 * isToGive. The free-spin timer is a timestamp in seconds saved under RouletteCD.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Roulette : MonoBehaviour {
    public int coins = 0;
    bool isToGive;
    float rotationForce;
	public UIButton theButton, adsButton, cryButton, btnClose;

    int destination = 0;

    [Space(5)]
    public GameObject prizePopup; 
    public UILabel prizeTxt;
    public UI2DSprite prizePic;
    [HideInInspector]
    public List<RoulettePrize> roulettePrizes;
    TweenRotation tr;
    public Animator professor;
    public Animator lamps;

    public float cd;
    public UILabel freeRotateIn;
    private float pastTime;
    public float freeCD = 3600.0f;
    public GameObject myBtn;

    void Awake() {
        // This replaces the inspector value, so the free spin always recurs every 14400 s (four
        // hours).
        freeCD = 14400.0f;
    }

    public static double Timestamp(DateTime dateTime) {
        // Seconds since a fixed reference point; only differences between two timestamps are used.
        return (dateTime - new DateTime(2018, 10, 10)).TotalSeconds;
    }

    void UpdateCD() {
        pastTime = PlayerPrefs.GetFloat("RouletteCD", freeCD);
        // With no saved time, pastTime equals freeCD, so cd = 2 x freeCD minus the current
        // timestamp. That is negative once the clock is past 28800 s, which makes the first free
        // spin available at once.
        cd = freeCD - ((float)Timestamp(System.DateTime.Now) - pastTime);
        if (cd <= 0) {
            // Max grants at most one free coin, however long ago the timer expired.
            coins = Math.Max(coins, 1);
            freeRotateIn.gameObject.SetActive(false);
        } else {
            freeRotateIn.gameObject.SetActive(true);
        }
        freeRotateIn.text = "Next free spin in " + UIController.Instance.TimeParser(cd);
    }

    void Start() {
        theButton.isEnabled = true;
        tr = GetComponent<TweenRotation>();
        // The first spin starts from 0, and later spins start where the previous one stopped.
        tr.from.z = 0;
        tr.to.z = 1440;
        if (coins < 1) {
            adsButton.gameObject.SetActive(false);
            theButton.isEnabled = false;
            theButton.gameObject.SetActive(false);
        }
    }

    public void AddCoin(int val) {
        coins += val;
        if (coins > 0) {
            theButton.isEnabled = true;
            theButton.gameObject.SetActive(true);
            adsButton.isEnabled = true;
            professor.SetTrigger("Ready");
        }
    }

    void AbortedAds() {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void AfterAds() {
        // An ad spin hides the ad button until Update shows it again for the remaining coins.
        adsButton.gameObject.SetActive(false);
        ApplyRotation();
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void ApplyRotationAds() {
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
        RewardedVideoController.Instance.ShowVideoBanner();
    }

    public void ApplyRotationCrystals() {
        // Needs at least 3 crystals; otherwise nothing happens.
        if (GameController.Instance.crystals >= 3) {
            GameController.Instance.SpendCrystals(3);
            cryButton.isEnabled = false;
            ApplyRotation();
        }
    }

	public void ApplyRotation () {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Roulette"]);

        // The cooldown restarts only when the timer has expired, so spins taken while it runs do
        // not push it back.
        if (cd <= 0)
            PlayerPrefs.SetFloat("RouletteCD", (float)Timestamp(System.DateTime.Now));

        #region rand
        // Weighted pick over cumulative chances: with chances 10, 20 and 30, a roll of 25 passes
        // 10, stops under 30 and lands on index 1. A roll at or above the total of all chances
        // leaves destination at 0.
        int rand = UnityEngine.Random.Range(0, 100);
        int chanceSum = 0;
        destination = 0;
        int s = 0;
        for (; s < roulettePrizes.Count; s++) {
            chanceSum += roulettePrizes[s].chance;
            if (rand < chanceSum) {
                destination = s;
                break;
            }
        }
        #endregion

        // from becomes the previous end minus four turns, which is the previous prize angle: after
        // ending at 1440 + 90, the next spin starts at 90 and runs to 1440 plus the new angle.
        tr.from.z = tr.to.z - 360 * 4;
        tr.to.z   = 360 * 4 + roulettePrizes[destination].angle;
        tr.ResetToBeginning();
        tr.PlayForward();
        professor.SetTrigger("Rotate");
        lamps.SetTrigger("Rotate");

        StatisticsManager.Instance.AddStat(StatisticsManager.Type.rouletteTimes, 1);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.RouletteTaps, 1);

        isToGive = true;
        // The guard keeps coins at zero or above when a spin runs with no coins left.
        if (coins > 0)
            coins--;
        theButton.isEnabled = false;
        cryButton.isEnabled = false;
        btnClose.isEnabled = false;
    }

    void GivePrize() {
        prizePopup.SetActive(true);
        // Money amounts go through MoneyParser; other types show the whole number.
        prizeTxt.text = roulettePrizes[destination].num.ToString("0");
        if (roulettePrizes[destination].type == RewardManager.RewardType.money) {
            prizeTxt.text = UIController.Instance.MoneyParser(roulettePrizes[destination].num);
        }

        prizePic.sprite2D = roulettePrizes[destination].sprite;

        Debug.Log("YourPrizeNum=" + (destination + 1));
        Debug.Log("YourPrizeName=" + roulettePrizes[destination].name);

        RewardManager.Instance.AddCurrency(roulettePrizes[destination].type, roulettePrizes[destination].num);
    }

	void Update(){
        // myBtn mirrors the spin button's visibility.
        myBtn.SetActive(theButton.gameObject.activeSelf);
        UpdateCD();
        // A disabled tween means the wheel has stopped, so the controls come back and any pending
        // prize is paid once.
        if (!tr.enabled) {
            if (coins > 0) {
                professor.SetTrigger("Ready");
                theButton.isEnabled = true;
                theButton.gameObject.SetActive(true);
                adsButton.gameObject.SetActive(true);
            } else {
                professor.SetTrigger("Idle");
                cryButton.isEnabled = true;
                theButton.gameObject.SetActive(false);
            }
            btnClose.isEnabled = true;
            if (isToGive) {
                lamps.SetTrigger("Ready");
                isToGive = false;
                GivePrize();
            }
        }
    }
}
