// Stand-in for the AdMob ad service: it shows no real video. ShowVideoBanner prints that a
// rewarded video was shown and raises OnRewardedVideoShown, or raises OnRewardedVideoNotShown
// while videoReady says no video is ready (ADMOB_VIDEO_READY=0 at start).
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;
    public static event Action OnRewardedVideoShown;
    public static event Action OnRewardedVideoNotShown;

    public bool useRewardBasedVideo = true;
    public bool videoReady = Environment.GetEnvironmentVariable("ADMOB_VIDEO_READY") != "0";

    void Awake()
    {
        Instance = this;
    }

    public void ShowVideoBanner()
    {
        if (!videoReady)
        {
            Console.WriteLine("[ad] no rewarded video is ready");
            OnRewardedVideoNotShown?.Invoke();
            return;
        }
        Console.WriteLine("[ad] rewarded video shown");
        OnRewardedVideoShown?.Invoke();
    }
}
