/*
 * Picks a random reward each time the object is enabled and shows its icon and amount. The reward
 * is granted only after AdMob reports the rewarded video as shown. Click subscribes the two
 * handlers and starts the video, and whichever handler fires hides the object and unsubscribes
 * both.
 */
using UnityEngine;

public class ProfessorReward :MonoBehaviour {
    enum Type {
        crit,
        tap,
        mult,
        speed,
        gold,
        crystal
    };

    public SmallCrit smallCrit;
    public TapTap tapTap;
    public MoneyMultiplierSmall moneyMult;
    public SmallSpeed smallSpeed;

    public UI2DSprite icon;
    public Sprite[] icons;

    public UILabel quant;

    int type = 0;
    float amount = 0;

    void OnEnable() {
        amount = 0;
        // Rolls 0 to 9: 0 to 3 map straight to crit, tap, mult and speed, 4 to 6 to gold and 7 to
        // 9 to crystal, so each boost has a 10% chance and crystal has 30%.
        int chance = Random.Range(0, 10);
        quant.text = "";
        type = chance;
        if (chance >= 7)
            type = (int)Type.crystal;
        else if (chance >= 4)
            type = (int)Type.gold;

        // A boost whose upgrade is still at level 0 becomes gold, so gold gets 30% plus those
        // fallbacks.
        if ((type == (int)Type.crit && smallCrit.myUpgrade.level == 0) ||
            (type == (int)Type.tap && tapTap.myUpgrade.level == 0) ||
            (type == (int)Type.mult && moneyMult.myUpgrade.level == 0) ||
            (type == (int)Type.speed && smallSpeed.myUpgrade.level == 0)) {
            type = (int)Type.gold;
        }

        // icons is indexed by the enum value, so its order must follow Type.
        icon.sprite2D = icons[type];

        if (type == (int)Type.gold) {
            // The label shows 4 times this amount scaled by the money multipliers, matching the
            // four drops of 187.5 that GivePrize spawns.
            amount = 187.5f;
            quant.text = UIController.Instance.MoneyParser(4 * amount * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost);
        }
        if (type == (int)Type.crystal) {
            quant.text = "1";
        }
    }

    void GivePrize() {
        switch (type) {
        case (int)Type.crit:
            smallCrit.ActivateMe();
            break;
        case (int)Type.tap:
            tapTap.ActivateMe();
            break;
        case (int)Type.mult:
            moneyMult.ActivateMe();
            break;
        case (int)Type.speed:
            smallSpeed.ActivateMe();
            break;
        case (int)Type.gold:
            PrizeMenu.Instance.goldRain.SpawnOnFinish(4, amount, false);
            break;
        case (int)Type.crystal:
            PrizeMenu.Instance.goldRain.SpawnOnFinish(1, 1, true);
            break;
        }
    }

    void AbortedAds() {
        gameObject.SetActive(false);
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    void AfterAds() {
        GivePrize();
        gameObject.SetActive(false);
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
    }

    public void Click() {
        // Removing before adding keeps repeated clicks from registering the handlers twice.
        AdMob.OnRewardedVideoShown -= AfterAds;
        AdMob.OnRewardedVideoNotShown -= AbortedAds;
        AdMob.OnRewardedVideoShown += AfterAds;
        AdMob.OnRewardedVideoNotShown += AbortedAds;
        RewardedVideoController.Instance.ShowVideoBanner();
    }
}
