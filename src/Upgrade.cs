/*
 * One purchasable upgrade whose parameters come from UpgradeManager. Awake reads the saved level
 * from PlayerPrefs and derives the cost and boost, so basicCost, the coefficients, type and group
 * must already be set when it runs. Each load, purchase and reset runs OnUpgrade, refreshes the
 * labels and calls GameController.UpdateUpgrades. Cost grows geometrically with level. Boost grows
 * additively for the car, pets and common groups, and also for boosters after level 1, and
 * geometrically for the other groups. Premium upgrades are paid with crystals, and the others with
 * money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Upgrade : MonoBehaviour
{
    public UpgradeManager.Group group;

    /// <summary>
    /// Suffix of the saved level key, and it also selects special cases: 1 in Awake's boost and 19
    /// in the bonus texts.
    /// </summary>
    public int type;
    
    public int level;

    [Space(5)]
    public float basicCost;
    /// <summary>
    /// Current price, equal to basicCost × costCoeff^level.
    /// </summary>
    public float cost;

    [Space(5)]
    public float basicBoost;
    /// <summary>
    /// Current bonus, derived from level in Awake and changed step by step in BuyBoost.
    /// </summary>
    public float upgradeBoost;

    [Space(5)]
    public UILabel myName;
    public UI2DSprite icon;
    public UILabel upgradeText;
    public UILabel costText;
    public UI2DSprite progress;
    public UI2DSprite progressBack;
    public UI2DSprite progressFull;
    public UILabel levelText;
    public UILabel plusBonus;
    public UIButton btnBuy;

    public int maxLevel = 10;

    /// <summary>
    /// Runs after each load, purchase and reset, and may be null.
    /// </summary>
    public UnityEngine.Events.UnityAction OnUpgrade;

    public float costCoeff = 1.1f;
    public float boostCoeff = 1.1f;

    public bool isUnlocked = true;

    public UI2DSpriteAnimation animation;
    /// <summary>
    /// Base money-per-second figure for the labels, shown growing by 2% per level.
    /// </summary>
    public float mps;

    float CostCoeff(int i)
    {
        float res = 1.0f;

        // The index is ignored and each level uses the same coefficient, which makes the cost
        // geometric.
        res = costCoeff;
        return res;
    }

    /// <summary>
    /// Example: basicCost 100, costCoeff 1.1 and level 3 give 100 × 1.1 × 1.1 × 1.1 = 133.1, and
    /// level 0 returns basicCost.
    /// </summary>
    float CountCost()
    {
        float res = basicCost;

        for (int i = 0; i < level;i++)
        {
            res *= CostCoeff(i);
        }
        return res;
    }

    // Use this for initialization
    void Awake()
    {
        // The key is "Level" followed by the type number, and a missing key gives level 0.
        level = PlayerPrefs.GetInt("Level" + type, 0);

        if (level > 0)
        {
            if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
            {
                // Additive: basicBoost 2, boostCoeff 1.1 and level 3 give 2 + 3.3 = 5.3.
                upgradeBoost = basicBoost + boostCoeff*level;
            }
            else if (group == UpgradeManager.Group.boosters)
            {
                // Boosters count from level 1, so level 1 gives exactly basicBoost.
                upgradeBoost = basicBoost+ boostCoeff*(level-1);
            }
            else
            {
                // Geometric: level 3 with boostCoeff 1.1 gives basicBoost × 1.21, and type 1 gets
                // one more factor.
                upgradeBoost = basicBoost * Mathf.Pow(boostCoeff, level - 1);

                if(type == 1)
                {
                    upgradeBoost *= boostCoeff;
                }
            }
            
            cost = CountCost();
        }
        else
        {
            // At level 0, only the additive groups get a starting boost, and the others keep
            // whatever upgradeBoost already holds.
            cost = basicCost;

            if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
            {
                upgradeBoost = basicBoost;
            }
        }

        if(OnUpgrade!=null)
        {
            OnUpgrade();
        }

        UpdateUI();
        // GameController.Instance must exist when this Awake runs.
        GameController.Instance.UpdateUpgrades();
    }

    void Save()
    {
        PlayerPrefs.SetInt("Level" + type, level);
    }

    bool CheckMoney()
    {
        return GameController.Instance.money >= cost;
    }

    bool CheckCrystals()
    {
        return GameController.Instance.crystals >= cost;
    }

    void BuyBoost()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Upgrade"]);
        level++;
        // The level is raised and saved first, so level < 2 below means this is the first
        // purchase.
        Save();

        if (level < 2)
        {
            if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
            {
                upgradeBoost += boostCoeff;
            }
            else
            {
                // The other groups start at exactly basicBoost on level 1, which matches Awake.
                upgradeBoost = basicBoost;
            }
        }
        else
        {
            if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.boosters || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
            {
                upgradeBoost += boostCoeff;
            }
            else
            {
                upgradeBoost *= boostCoeff;
            }
        }

        // Recomputed from the new level, so the next purchase costs one more costCoeff factor.
        cost = CountCost();

        if (OnUpgrade != null)
        {
            OnUpgrade();
        }

        UpdateUI();
        GameController.Instance.UpdateUpgrades();
    }

    public void ResetUpgrade()
    {
        level = 0;
        Save();

        cost = basicCost;

        // The boost is zeroed for every group, so the next purchase adds boostCoeff for additive
        // groups or sets basicBoost for the others.
        upgradeBoost = 0;

        if (OnUpgrade != null)
        {
            OnUpgrade();
        }

        UpdateUI();
        GameController.Instance.UpdateUpgrades();
    }

    void CostText()
    {
        // Cost text is written only once UIController exists, and premium costs get their own
        // colour.
        if (UIController.Instance)
        {
            costText.text = UIController.Instance.MoneyParser(cost);
        }

        if (group == UpgradeManager.Group.premium)
        {
            costText.color = new Color(3/255.0f, 75 / 255.0f, 1 / 255.0f);
        }
    }

    void UpdateUI()
    {
        // At maxLevel the buy button and bonus label hide and the full-progress sprite shows
        // instead.
        if (level >= maxLevel)
        {
            if (btnBuy) { btnBuy.gameObject.SetActive(false); }
            if (plusBonus) { plusBonus.gameObject.SetActive(false); }
            progressFull.gameObject.SetActive(true);
        }
        else
        {
            if (btnBuy) { btnBuy.gameObject.SetActive(true); }
            if (plusBonus) { plusBonus.gameObject.SetActive(true); }
            progressFull.gameObject.SetActive(false);
        }
        
        if (levelText) { levelText.text = "LEVEL " + level; }

        // Example: level 4 of 10 fills 0.4, and the float cast keeps integer division from giving
        // 0.
        if (progress) { progress.fillAmount = (float)level / maxLevel;  }
        if (plusBonus)
        {
            if(level<1)
            {
                plusBonus.text = "";
                if (group == UpgradeManager.Group.car||group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
                {
                    // Before the first purchase, the gain shown is the full base mps.
                    plusBonus.text = "+"+ UIController.Instance.MoneyParser(mps) + " MPS"; 
                }

                if(type == 19)
                {
                    plusBonus.text = "+ 10 min";
                }
            }
            else
            {
                if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
                {
                    // Next-level gain mps × 1.02^(level−1) × 0.02, so mps 100 at level 1 shows +2
                    // MPS.
                    plusBonus.text = "+ " + UIController.Instance.MoneyParser(mps * Mathf.Pow(1.02f, level-1) *0.02f) + " MPS";

                    if (type == 19)
                    {
                        plusBonus.text = "+ 10 min";
                    }
                }
                else if (group == UpgradeManager.Group.boosters)
                {
                    plusBonus.text = "";
                }
                else
                {
                    plusBonus.text = "";
                }
            }
        }

        upgradeText.text = "";
        if (group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common)
        {
            // Current rate: mps 100 at level 3 gives 100 × 1.02² = 104.04 MPS, and the next line
            // blanks it at level 0.
            upgradeText.text = UIController.Instance.MoneyParser(mps * Mathf.Pow(1.02f, level-1)) + " MPS";
            if (level == 0) { upgradeText.text = ""; }
        }
        // Type 19 shows no rate text.
        if (type == 19)
        {
            upgradeText.text = "";
        }

        CostText();

        if (group == UpgradeManager.Group.racer)
        {
            // Racer upgrades refresh the GUI at every 20th level, including level 0.
            if (level % 20 == 0)
            {
                GameController.Instance.UpdateGUI(true);
            }
        }
    }

    public void DisableBuyButton()
    {
        btnBuy.isEnabled = false;
    }

    public void CheckBuyButton()
    {
        // Enabled only while money covers the current cost.
        btnBuy.isEnabled = CheckMoney();
    }

    public void CheckPremiumBuy()
    {
        btnBuy.isEnabled = CheckCrystals();
    }

    public IEnumerator PlayBuyFrames()
    {
        // Each frame shows for 0.1 s, so a 6-frame animation takes 0.6 s.
        for(int i = 0; i < animation.frames.Length; i++)
        {
            animation.gameObject.GetComponent<UI2DSprite>().sprite2D = animation.frames[i];
            yield return new WaitForSeconds(0.1f);
        }
    }

    void BuyAnimation()
    {
        StartCoroutine(PlayBuyFrames());
    }

    public void UpdateBoost()
    {
        // Money is spent before BuyBoost raises the level and the cost.
        if (group != UpgradeManager.Group.premium && CheckMoney())
        {
            GameController.Instance.SpendMoney(cost);

            animation.ResetToBeginning();
            animation.Play();
            BuyBoost();

            // Only money purchases end the tutorial.
            GameController.Instance.EndTutorial();
        }

        if (group == UpgradeManager.Group.premium && CheckCrystals())
        {
            // The crystal cost is truncated, so 12.7 spends 12.
            GameController.Instance.SpendCrystals((int)cost);

            animation.ResetToBeginning();
            animation.Play();
            BuyBoost();
        }
    }
}
