/*
 * A singleton that plays the prize sound and credits a reward. Only money and crystals change
 * balances, through GameController; milk only writes a log line, and customs matches no case.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour {
    public static RewardManager Instance;

    /// <summary>
    /// Values start at 1, so a field left at zero matches no member.
    /// </summary>
    public enum RewardType {
        money = 1,
        crystals = 2,
        milk = 3,
        customs = 4
    }

    void Awake() {
        Instance = this;
    }

    public void AddCurrency(RewardType type, int val) {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Prize"]);
        switch (type) {
        case RewardType.money:
            Debug.Log("AddMoney+"+val);
            GameController.Instance.AddMoney(val);
            break;
        case RewardType.crystals:
            Debug.Log("AddCrystals+" + val);
            GameController.Instance.AddCrystals(val);
            break;
        case RewardType.milk:
            Debug.Log("AddMilk+" + val);
            break;
        }
    }
}
