/*
 * A singleton reward popup: OpenMe stores the gold and crystal amounts, fills the labels and shows
 * one of three window layouts, and GetPrize spawns the drops and closes the popup.
 */
using UnityEngine;

public class PrizeMenu : MonoBehaviour {
    public static PrizeMenu Instance;

    public GameObject[] windows;

    public UILabel[] crAmounts;
    public UILabel[] goldAmounts;
    public GoldRain goldRain;
    public int crystalsAmount = 0;
    public float goldAmount = 0;

    void Awake() {
        // Awake runs only if this object starts active; it then hides itself until OpenMe is
        // called.
        Instance = this;
        gameObject.SetActive(false);
    }

    public void OpenMe(float gold, int crystals, float goldMult = 1.0f) {
        crystalsAmount = crystals;
        goldAmount = gold * goldMult;
        gameObject.SetActive(true);

        foreach (var item in crAmounts) {
            item.text = crystals.ToString();
        }

        foreach (var item in goldAmounts) {
            // The label shows four drops' worth, matching the four gold drops that GetPrize
            // spawns, scaled by the money multipliers.
            item.text = UIController.Instance.MoneyParser(4 * gold * goldMult * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost);
        }

        foreach (var item in windows) {
            item.SetActive(false);
        }

        // Layout 2 is for crystals plus gold, layout 1 for crystals only and layout 0 for gold
        // only.
        if (crystals > 0 && gold >= 1) {
            windows[2].SetActive(true);
        } else if (crystals > 0) {
            windows[1].SetActive(true);
        } else {
            windows[0].SetActive(true);
        }
    }

    public void GetPrize() {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Prize"]);

        goldRain.SpawnOnFinish(crystalsAmount, 1, true);
        // Gold drops are skipped when the stored amount is 2 or less.
        if (goldAmount > 2)
            goldRain.SpawnOnFinish(4, goldAmount, false);
        gameObject.SetActive(false);
    }
}
