using UnityEngine;

/// <summary>
/// A reward item of the reward dialog. RewardedVideoController calls OnVideoShown when its
/// reward is due: at once for a free reward, after the video for a video reward.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType;

    public void OnVideoShown()
    {
        if (rewardType == TypeOfReward.Free)
        {
            RewardedVideoController.Instance.FreeReward();
        }
        else
        {
            RewardedVideoController.Instance.VideoReward();
        }
    }
}
