/*
 * Grants a 900-second double-money boost in exchange for watching a rewarded video. ActivateMe
 * opens a confirmation, and AdsYes subscribes AfterAds and AbortedAds to the AdMob video events
 * and requests the video; whichever handler fires removes both subscriptions. Update counts the
 * remaining time down, saves it to PlayerPrefs every frame and swaps the passive and activate
 * objects. It also sends a 2.0 or 1.0 multiplier to GameController.ApplyX2Money each frame.
 */
using UnityEngine;

public class DoubleMoney : MonoBehaviour {
    public GameObject activate;
    public GameObject passive;
    public UI2DSprite fill;
    private bool isActive;
    public GameObject confirmation;

    float abitityTime = 900;
	// Use this for initialization
	void Start () {
		isActive = false;
        abitityTime = 0;
        abitityTime = PlayerPrefs.GetFloat("X2Money", 0f);
        // A positive saved remainder resumes the boost after a restart.
        if (abitityTime > 0)
        {
            isActive = true;

        }
    }

    /// <summary>
    /// Runs when the video was not shown and only detaches both handlers, so a later request starts
    /// from a clean subscription.
    /// </summary>
    void AbortedAds()
    {
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    private void AfterAds()
    {
        isActive = true;
        abitityTime = 900.0f;
        passive.SetActive(true);
        activate.SetActive(false);

        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void AdsNo()
    {
        confirmation.SetActive(false);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    public void AdsYes()
    {
        confirmation.SetActive(false);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
        RewardedVideoController.Instance.ShowVideoBanner();
    }


    public void ActivateMe()
    {
        confirmation.SetActive(true);
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
    }

    void Save()
    {
        PlayerPrefs.SetFloat("X2Money", abitityTime);
    }

    // Update is called once per frame
    void Update () {
        abitityTime -= Time.deltaTime;
        Save();
        fill.fillAmount = abitityTime / 900.0f;
        if (abitityTime <= 0 )
        {
            isActive = false;
            passive.SetActive(false);
            activate.SetActive(true);
        }
        else
        {
            passive.SetActive(true);
            activate.SetActive(false);
        }

        if(isActive)
        {
            GameController.Instance.ApplyX2Money(2.0f);
        }
        else
        {
            GameController.Instance.ApplyX2Money(1.0f);
        }
    }
}
