/*
 * Acts as the central singleton for currency, upgrades and the race between hero and enemy. Taps
 * start many short, staggered coroutines that shift the start and finish markers and the enemy
 * left and nudge the hero right. UpdateUpgrades folds the upgrade lists into passive boost, tap
 * speed, crit chance and money per second, then refreshes the GUI. Money, crystals and the
 * Halloween flag go to PlayerPrefs through Save after each change. Awake must set Instance before
 * other scripts use it, and Start needs UIController and EraManager already initialised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

public class GameController : MonoBehaviour
{
    //singleton implementation
    public static GameController Instance;

    //main GUI controller attached to our controller
    private UIController GameUI;

    //list of our common upgrades and display boost from them
    public List<Upgrade> upgrades;
    //separate cars for different eras and boost
    public List<Upgrade> carUpgrades;
    //pets for different eras and boost
    public List<Upgrade> petUpgrades;
    //visual additional upgrades
    public List<Upgrade> commonUpgrades;
    //just boosters, additional multipliers
    public List<Upgrade> boosterUpgrades;
    //permanent upgrades by crystals
    public List<Upgrade> premiumUpgrades;

    //visual things from common upgrades upgrades
    public List<GameObject> widgets;

    //how far should we send our CarJumping
    public int levelDistance = 10000;

    /// <summary>
    /// Rebuilt by UpdatePassiveBoost and used as a factor in both tap money and offline money.
    /// </summary>
    public float globalPassiveBoost = 1f;
    //extra "jump" after each tap
    public float speedBoost;

    //how 'bout our money counter?
    public float money = 0;
    //and crystals as a premium currency
    public int crystals = 0;
    //click counter
    public int totalClicks;

    /// <summary>
    /// Update rewrites this every frame: 0 during the tutorial and 15 otherwise.
    /// </summary>
    public int finishSpeed = 0;
    public float tempSpeed = 10.0f;
    public float critChance = 0.0f;
    //what about playerBoost from tap
    public float playerBoost = 0.5f;
    /// <summary>
    /// Set from the current level as 14300 / (14300 + 79 × level). For example, level 100 gives
    /// 14300 / 22200 ≈ 0.644. The tutorial forces it to 5 each frame.
    /// </summary>
    public float playerNerf;
    /// <summary>
    /// Applies to both tap and offline payouts and is replaced as a whole by ApplySmallMoney.
    /// </summary>
    public float moneySmallMultiplier = 2.0f;
    //moving layers? why not!
    public MoveLayer[] moveLayers;

    //article for main pets (for style only ;)
    public GameObject petTitle;
    //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Common Title
    public GameObject commonTitle;
    //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Booster Title
    public GameObject boosterTitle;
    //bool whether game is in hallowwen or not
    public bool isHallow;

    /// <summary>
    /// Loaded from the "Tutorial" key with a default of 1, so a fresh install starts in the
    /// tutorial until EndTutorial stores 0.
    /// </summary>
    public bool isTutorial;
    public bool isComic;
    //global timer (for log and other)
    private float timer;

    /// <summary>
    /// Rebuilt from zero on every UpdateUpgrades call.
    /// </summary>
    public float totalMps;
    public UILabel mpsText;

    //enemy behind, who chases us
    public CarJumping enemy;
    //and our main character
    public CarJumping hero;
    /// <summary>
    /// Applies to tap money only; AddOfflineMoney leaves it out.
    /// </summary>
    private float x2 = 1.0f;
    private float hallowMoney = 1.0f;
    //addition boost to each tap
    float speed1 = 1.0f;
    /// <summary>
    /// ApplySpeed uses the larger of speed1 and speed2, so the two do not stack.
    /// </summary>
    float speed2 = 1.0f;
    //for start and finish line
    public GameObject start;
    public UI2DSprite startSprite;
    public GameObject finish;
    public UI2DSprite finishSprite;

    //for "power from rear" attack -- complex but funny
    float crit1;
    /// <summary>
    /// crit1 and crit2 are alternatives like the speed pair: ApplyCrit adds only the larger one to
    /// critBase.
    /// </summary>
    float crit2;
    float critBase;
    int tapNum;

    private void Awake()
    {
        // These values come from storage first; the assignments that follow override the inspector
        // values for distance, speeds, boosts and crit.
        isTutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1;
        money = PlayerPrefs.GetFloat("Money", 0f);
        crystals = PlayerPrefs.GetInt("Crystals", 0);
        isHallow = false;
        if (PlayerPrefs.GetInt("isHallow", 0) > 0)
        {
            isHallow = true;
        }
        levelDistance = 5000;
        finishSpeed = 15;
        tempSpeed = 10.0f;
        globalPassiveBoost = 1.0f;
        // Instance is assigned here, in Awake, so that other components can reach this controller
        // from their own Start.
        Instance = this;
        playerBoost = 0.5f;
        critChance = 0.0f;
        // These cached sprites are the ones whose left anchors SpeedReduction shifts on each tap
        // step.
        startSprite = start.GetComponent<UI2DSprite>();
        finishSprite = finish.GetComponent<UI2DSprite>();

    }

    //just a multiplier for level distance
    public void SetLevelDistance(int bossCoeff)
    {
        // For example, level 20 with bossCoeff 2 gives (5000 + 20) × 2 = 10040.
        levelDistance = (5000 + EraManager.Instance.currentLevel) * bossCoeff;
    }


    //and of course in Start
    void Start()
    {
        // UpdatePassiveBoost only reads EraManager, so it is safe to call before GameUI is
        // assigned on the next line.
        UpdatePassiveBoost();
        //singleton init
        GameUI = UIController.Instance;
        //i dont remember why i need 2 next lines
        Time.timeScale = 1;
        timer = 1.0f;
        //pre-init and updating the GUI
        UpdateUpgrades();
        UpdateGUI(true);

        
        // Same formula as in ResetEnemy, so the value matches the current level at startup.
        playerNerf = 14300.0f / (14300.0f + 79.0f * EraManager.Instance.currentLevel);
        // Keeps the screen from dimming while the game is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (isTutorial)
        {
            UIController.Instance.ShowTutorial(true);
            hero.NoAnimator();
        }
    }


    public void ApplyCrit1(float val)
    {
        crit1 = val;
        ApplyCrit();
    }
    public void ApplyCrit2(float val)
    {
        crit2 = val;
        ApplyCrit();
    }
    public void ApplyCrit()
    {
        // critChance is a percentage, because TapMoney compares it with a random value from 0 to
        // 100. For example, a base of 5.5 with crit1 = 2 and crit2 = 3 gives 8.5.
        critChance = critBase + Mathf.Max(crit1, crit2);
        StatisticsManager.Instance.SetStat(StatisticsManager.Type.critChance, critChance);
    }

    //CON-SU-MER-ISM
    public void SpendMoney(float val)
    {
        // Subtracts the value as given; callers must check affordability first. Unlike AddMoney,
        // it does not touch statistics or achievements.
        money -= val;
        Save();
        UpdateGUI();
    }

    //wow that's basically the same (WTF v2)
    public void SpendCrystals(int val)
    {
        crystals -= val;
        Save();
        UpdateGUI();
    }

    //money counter++
    public void AddMoney(int val)
    {
        // Takes an int and adds it without any of the multipliers; the amount also counts toward
        // gold statistics and achievements.
        money += val;

        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalGold, val);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.TotalGold, val);
        Save();
        UpdateGUI();
    }

    //and crystals++
    public void AddCrystals(int val)
    {
        crystals += val;

        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalCrystals, val);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.TotalCrystals, val);
        Save();
        UpdateGUI();

    }

    //just our main trick!
    //here we decreasing 
    IEnumerator SpeedReduction(float t, float en, int lev)
    {
        // After delay t, each call moves both markers lev pixels left and the enemy en world units
        // left. In the tutorial, each call also advances the ground animation of every layer.
        yield return new WaitForSeconds(t);
        startSprite.leftAnchor.absolute -= lev;
        finishSprite.leftAnchor.absolute -= lev;
        enemy.gameObject.transform.position -= en * transform.right;
        if (isTutorial)
        {
            foreach (MoveLayer m in moveLayers)
            {
                m.AnimateGround();
            }
        }
    }
    public void ApplySmallMoney(float val)
    {
        moneySmallMultiplier = val;
    }
    public void AddOfflineMoney(float val)
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Prize"]);
        // No x2 here. For example, multiplier 2, passive boost 1.5 and val 100 give 300.
        float totalVal = moneySmallMultiplier * globalPassiveBoost * val;
        float m = money + totalVal;
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalGold, totalVal);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.TotalGold, totalVal);
        if (money < 1e4)
        {
            money = m;
        }
        else
        {
            money = m;
        }
        Save();
        UpdateGUI();
    }


    public void ApplyX2Money(float val)
    {
        x2 = val;
        StatisticsManager.Instance.SetStat(StatisticsManager.Type.goldMult, x2);
    }

    public void AddTapMoney(float x = 1.0f)
    {
        // For example, x2 = 2, small multiplier 2, passive boost 1.5 and x = 1 give 6 per tap.
        float totalVal = x2 * moneySmallMultiplier * globalPassiveBoost * x;
        float m = money + totalVal;
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalGold, totalVal);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.TotalGold, totalVal);
        if (money < 1e4)
        {
            money = m;
        }
        else
        {
            money = m;
        }
        Save();
        UpdateGUI();
    }

    //us to right
    IEnumerator PlayerRight(float val, float t)
    {
        yield return new WaitForSeconds(t);
        // The hero's offset is raised after the delay rather than at once, so it lands in step
        // with the scenery shifts.
        hero.deltaPlayerX += val;
    }

    //ATTACK
    private void MoveEveryToLeft()
    {
        // The tutorial starts 300 steps spaced 0.0025 s apart, so one tap pushes for 0.75 s.
        if (isTutorial)
        {
            hero.ActivateAnimator();
            for (int i = 0; i < 30 * 10; i++)
            {
                StartCoroutine(SpeedReduction(0.0025f * (i + 1), 0.00176f, 2));
            }
        }
        else
        {
            // Outside the tutorial the step count grows with the first upgrade, using integer
            // division. Level 45 gives 50 + 4 = 54 steps, lasting about 0.135 s.
            for (int i = 0; i < 50 + upgrades[0].level / 10; i++)
            {
                StartCoroutine(SpeedReduction(0.0025f * (i + 1), 0.00176f, 2));
            }
            // Below an offset of 200, ten coroutines each add 2 after 0.01 s, so one tap moves the
            // hero right by 20.
            if (hero.deltaPlayerX < 200)
            {
                for (int i = 0; i < 10; i++)
                {
                    StartCoroutine(PlayerRight(2, 0.01f)); //important statement (formula for distance)
                }
            }
        }
        //move road to LEFT
        foreach (MoveLayer m in moveLayers)
        {
            // Speed rises by 10% of the base only while it is at or below 1.5 times the base, so
            // it tops out near 1.6 times.
            if (m.gameSpeed <= m.basicSpeed * 1.5f)
            {
                m.gameSpeed += m.basicSpeed * 0.1f;
            }
        }
    }

    public void TapMoneyPlayer()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Tap"]);
        TapMoney();
    }

    public void TapMoney()
    {
        totalClicks++;
        // totalClicks only counts upward here, so this bonus of 64 and the tutorial panel come
        // exactly once, on the fifth click.
        if (isTutorial && totalClicks == 5)
        {
            UIController.Instance.ShowTutorial(true);

            AddMoney(64);
        }
        GameUI.UpdateTapCounter(totalClicks);
        MoveEveryToLeft();
        // A crit makes the hero jump and runs the whole push a second time.
        if (UnityEngine.Random.Range(0.0f, 100.0f) < critChance)
        {
            hero.isJump = true;
            MoveEveryToLeft();
        }
    }

    public void EndTutorial()
    {
        isTutorial = false;
        PlayerPrefs.SetInt("Tutorial", 0);
    }
    void Update()
    {
        // These are forced every frame, so any outside change to finishSpeed or, in the tutorial,
        // to playerNerf lasts only until the next frame.
        if (isTutorial)
        {
            finishSpeed = 0;
            playerNerf = 5.0f;
        }
        else
        {
            finishSpeed = 15;
        }
        //f******g race timer for eternity
        timer -= Time.deltaTime;
        // Ticks the play-time statistic once per second. Time beyond zero is dropped, because the
        // timer resets to a full second.
        if (timer <= 0.0f)
        {
            StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalTime, 1);
            AchieveManager.Instance.AddLevel(AchieveManager.Type.TimeInGame, 1);
            timer = 1.0f;
        }
    }

    void FixedUpdate()
    {
        if (GameUI)
        {
            // Keeps the race progress bar in step with positions on every physics step.
            GameUI.UpdatePositions(enemy.gameObject.transform.position.x,
                                    hero.gameObject.transform.position.x,
                                    start.gameObject.transform.position.x,
                                    finish.gameObject.transform.position.x,
                                    true);
        }
    }
    /// <summary>
    /// Label updates need GameUI, but the upgrade checks and reveals below run in any case.
    /// Boosters appear at first-upgrade levels 20, 80, 120 and 200, commons at eraNum above 0 to 4,
    /// and pets at eraNum above 0, 4, 9 and 14. At least four boosters, five commons and four pets
    /// must exist.
    /// </summary>
    public void UpdateGUI(bool isRepos = false)
    {
        if (GameUI)
        {
            mpsText.text = "Total mps: " + UIController.Instance.MoneyParser(totalMps);
            GameUI.SetBackFromHallow(isHallow);
            GameUI.UpdateMoney(money);
            GameUI.UpdateCrystals(crystals);
            GameUI.UpdateBonusText(globalPassiveBoost);


            GameUI.UpdateEnemyStatus(enemy.gameObject.transform.localPosition.x, hero.gameObject.transform.localPosition.x);
            GameUI.UpdatePositions(enemy.gameObject.transform.position.x,
                                    hero.gameObject.transform.position.x,
                                    start.gameObject.transform.position.x,
                                    finish.gameObject.transform.position.x);

            GameUI.UpdateTapCounter(totalClicks);

        }
        foreach (Upgrade u in upgrades)
        {
            u.CheckBuyButton();
        }
        foreach (Upgrade u in carUpgrades)
        {
            u.CheckBuyButton();
        }
        foreach (Upgrade u in commonUpgrades)
        {
            u.CheckBuyButton();
        }
        foreach (Upgrade u in petUpgrades)
        {
            u.CheckBuyButton();
        }
        foreach (Upgrade u in boosterUpgrades)
        {
            u.CheckBuyButton();
        }
        boosterTitle.SetActive(upgrades[0].level >= 20);
        boosterUpgrades[0].gameObject.SetActive(upgrades[0].level >= 20);
        boosterUpgrades[1].gameObject.SetActive(upgrades[0].level >= 80);
        boosterUpgrades[2].gameObject.SetActive(upgrades[0].level >= 120);
        boosterUpgrades[3].gameObject.SetActive(upgrades[0].level >= 200);
        foreach (Upgrade u in premiumUpgrades)
        {
            u.CheckPremiumBuy();
        }

        commonTitle.SetActive(EraManager.Instance.eraNum > 0);
        commonUpgrades[0].gameObject.SetActive(EraManager.Instance.eraNum > 0);
        commonUpgrades[1].gameObject.SetActive(EraManager.Instance.eraNum > 1);
        commonUpgrades[2].gameObject.SetActive(EraManager.Instance.eraNum > 2);
        commonUpgrades[3].gameObject.SetActive(EraManager.Instance.eraNum > 3);
        commonUpgrades[4].gameObject.SetActive(EraManager.Instance.eraNum > 4);

        // Each widget is paired by index with a common upgrade and shows once that upgrade has a
        // level, so widgets cannot outnumber commonUpgrades.
        for (int i = 0; i < widgets.Count; i++)
        {
            widgets[i].SetActive(commonUpgrades[i].level > 0);
        }

        petTitle.SetActive(EraManager.Instance.eraNum > 0);
        petUpgrades[0].gameObject.SetActive(EraManager.Instance.eraNum > 0);
        petUpgrades[1].gameObject.SetActive(EraManager.Instance.eraNum > 4);
        petUpgrades[2].gameObject.SetActive(EraManager.Instance.eraNum > 9);
        petUpgrades[3].gameObject.SetActive(EraManager.Instance.eraNum > 14);

        // Reposition happens only on request, from Start and ResetEnemy, not on every currency
        // change.
        if (GameUI && isRepos)
        {
            GameUI.UpdateTables();
        }
    }

    public void ApplySpeed1(float val)
    {
        speed1 = val;
        ApplySpeed();
    }
    public void ApplySpeed2(float val)
    {
        speed2 = val;
        ApplySpeed();
    }

    private void ApplySpeed()
    {
        // For example, speedBoost 1.3 with speed1 = 1 and speed2 = 2 gives a playerBoost of 2.6.
        playerBoost = speedBoost * Mathf.Max(speed1, speed2);
        StatisticsManager.Instance.SetStat(StatisticsManager.Type.speedBonus, playerBoost);
    }

    public void ResetEnemy()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Enemy"]);
        // Puts the enemy back level with the hero, then recomputes the nerf for the current level
        // and refreshes the boosts and the GUI.
        enemy.gameObject.transform.localPosition = new Vector3(hero.gameObject.transform.localPosition.x, 0, 0); //reset enemy to hero position
        playerNerf = 14300.0f / (14300.0f + 79.0f * EraManager.Instance.currentLevel);
        UpdatePassiveBoost();
        UpdateGUI(true);
    }

    //summed boost of our common upgrades, added to the era boost
    private float upgradesBoost;

    private void UpdatePassiveBoost()
    {
        // Era growth doubles per era, per eraStatus step and per 20 eras for each replay beyond
        // the first; upgrade boosts are added on top. For example, upgradesBoost 0.5, eraNum 2,
        // replays 1 and eraStatus 1 give 0.5 + 4 × 2 = 8.5.
        globalPassiveBoost = upgradesBoost + Mathf.Pow(2, EraManager.Instance.eraNum + 20 * (EraManager.Instance.replays - 1)) * Mathf.Pow(2, EraManager.Instance.eraStatus);
    }

    public void UpdateUpgrades()
    {
        // upgradesBoost must be summed before UpdatePassiveBoost runs, or the passive boost would
        // use the previous total.
        upgradesBoost = 0;
        foreach (Upgrade u in upgrades)
        {
            upgradesBoost += u.upgradeBoost;
        }
        UpdatePassiveBoost();

        float speed = 0;
        foreach (Upgrade u in carUpgrades)
        {
            speed += u.upgradeBoost;
        }
        foreach (Upgrade u in petUpgrades)
        {
            speed += u.upgradeBoost;
        }
        foreach (Upgrade u in commonUpgrades)
        {
            speed += u.upgradeBoost;
        }

        float bonusSpeed = 0;

        // Applies only in the first era of the first playthrough. For example, level 35 gives 0.05
        // + 0.1 = 0.15.
        if (EraManager.Instance.eraNum == 0 && EraManager.Instance.replays == 1)
            bonusSpeed = 0.05f + EraManager.Instance.currentLevel / 350.0f;



        speedBoost = 1.0f + bonusSpeed + speed;
        ApplySpeed();
        // Each listed level adds 0.002 percentage points, and the second pet adds 0.02. For
        // example, that pet at level 50 adds 1 to the base of 5.
        critBase = 5.0f + commonUpgrades[0].level * 0.002f + commonUpgrades[2].level * 0.002f +
            carUpgrades[0].level * 0.002f + carUpgrades[3].level * 0.002f + petUpgrades[1].level * 0.02f;

        ApplyCrit();
        StatisticsManager.Instance.SetStat(StatisticsManager.Type.tapMult, 1.0f + upgrades[0].level / 40.0f);
        //--~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~--
        //Mps
        //--~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~--
        totalMps = 0;
        foreach (Upgrade u in carUpgrades)
        {
            if (u.level > 0)
            {
                totalMps += u.mps * Mathf.Pow(1.02f, u.level - 1);
            }
        }
        foreach (Upgrade u in petUpgrades)
        {
            if (u.level > 0)
            {
                totalMps += u.mps * Mathf.Pow(1.02f, u.level - 1);
            }
        }
        foreach (Upgrade u in commonUpgrades)
        {
            if (u.level > 0)
            {
                totalMps += u.mps * Mathf.Pow(1.02f, u.level - 1);
            }
        }
      
        UpdateGUI();
    }
    public void SetHallow(bool val)
    {
        isHallow = val;
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetFloat("Money", money);
        PlayerPrefs.SetInt("Crystals", crystals);
        if (isHallow)
            PlayerPrefs.SetInt("isHallow", 1);
        else
            PlayerPrefs.SetInt("isHallow", 0);
    }
}
