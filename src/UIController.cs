/*
 * Holds the singleton view layer that GameController and others push values into. It formats money
 * and time, fills the race and era bars, switches panels, and records per window type whether that
 * window is open.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIController : MonoBehaviour
{

    //the way we make singleton
    public static UIController Instance;

    [SerializeField]
    private UILabel tapCounter;

    [Header("Tables")]
    [SerializeField]
    private UITable[] tables;

    [Header("Currency")]
    //just Text for our money
    [SerializeField]
    private UILabel moneyText;
    //just Text for our bonus display
    [SerializeField]
    private UILabel bonusText;
    //just Text for our crystals display
    [SerializeField]
    private UILabel premiumText;

    [Header("Race Info")]
    [SerializeField]
    private UI2DSprite raceStatus;

    [SerializeField]
    private GameObject enemyFace;

    [SerializeField]
    private GameObject heroFace;

    [Header("Top Panel")]

    [SerializeField]
    private UI2DSprite eraArrow;

    [SerializeField]
    private UI2DSprite eraCircle;

    [SerializeField]
    private UILabel curLevel;

    [SerializeField]
    private UILabel nextLevel;

    [SerializeField]
    private GameObject bossButton;

    [SerializeField]
    private GameObject bossRace;

    [SerializeField]
    private GameObject bossLeave;

    //for notification flag implementation
    [SerializeField]
    private GameObject[] news;

    [SerializeField]
    private UI2DSprite bossIcon;

    [SerializeField]
    private Sprite[] bossIcons;

    [SerializeField]
    private GameObject comicPanel;

    [SerializeField]
    public GameObject tutorialPanel;

    [SerializeField]
    private TabSwitcher ts;

    [SerializeField]
    private GameObject hallowBack;

    /// <summary>
    /// Indexed by the integer value of Type; Awake creates one entry each for OfflineMoney and
    /// Roulette.
    /// </summary>
    public List<Windows> windows;

    /// <summary>
    /// -1000 lies below any reachable face position, so the first UpdatePositions after a reset
    /// always moves both faces.
    /// </summary>
    private float oldHeroX = -1000;
    private float oldEnemyX = -1000;

    [Serializable]
    public class Windows
    {
        public Type type;
        public bool isActive;
    }

    public enum Type
    {
        Default = -1,
        OfflineMoney = 0,
        Roulette = 1,
    }

    public void SetBackFromHallow(bool f)
    {
        hallowBack.SetActive(f);
    }

    public void ShowTab(int index)
    {
        ts.SwitchTab(index);
    }

    public void ShowTutorial(bool f)
    {
        tutorialPanel.SetActive(f);
    }

    public void EndComic()
    {
        GameController.Instance.isComic = false;
        comicPanel.SetActive(false);
    }

    public void ActivateNew(int val, bool b = true)
    {
        news[val].SetActive(b);
    }

    public void UpdateBossButton(bool on)
    {
        bossButton.SetActive(on);
    }

    public void UpdateBossStatus(bool on)
    {
        bossLeave.SetActive(on);
        bossRace.SetActive(!on);
    }

    public void SetBossIcon(int val)
    {
        bossIcon.sprite2D = bossIcons[val];
    }

    public bool CheckWindowStatus(Type type)
    {
        // Only OfflineMoney and Roulette are valid here; Default maps to index -1, which the list
        // rejects.
        return windows[(int)type].isActive;
    }

    public void SetWindowStatus(Type type, bool on)
    {
        // Default is skipped, so setting it does nothing.
        if ((int)type >= 0)
        {
            windows[(int)type].isActive = on;
        }
    }

    private void Awake()
    {
        //in awake we just initialize singleton
        Instance = this;

        windows = new List<Windows>();

        // Roulette + 1 is 2, so the list gets entries 0 and 1 in Type order.
        for (int i = 0; i < (int)Type.Roulette + 1; i++)
        {
            Windows w = new Windows();
            w.isActive = false;
            w.type = (Type)i;
            windows.Add(w);
        }
    }

    public void UpdateTables()
    {
        foreach (UITable t in tables)
        {
            t.Reposition();
        }
    }

    public void UpdateTapCounter(int val)
    {
        tapCounter.text = val.ToString();
    }

    //some parsing strings
    public string TimeParser(float val)
    {
        string res = string.Empty;
        // Fractions are truncated first, and hours do not wrap. For example, 3725.9 gives 1:02:05,
        // and 100000 gives 27:46:40.
        int seconds = (int)val % 60;
        int minutes = ((int)val / 60) % 60;
        int hours = (int)val / 3600;

        res = hours + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        return res;
    }

    public static double Timestamp(DateTime dateTime)
    {
        return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
    }

    public string MoneyParser(float val)
    {
        // Each later threshold overwrites the earlier text, so the largest matching suffix wins.
        // For example, 1,500,000 gives "1.50M", and 999.6 rounds to "1000" without a suffix.
        string res = val.ToString("0");
        if (val >= 1000)
            res = (val / 1000.0f).ToString("F2") + "K";
        if (val >= 1000000)
            res = (val / 1000000.0f).ToString("F2") + "M";
        if (val >= 1000000000)
            res = (val / 1000000000.0f).ToString("F2") + "B";
        if (val >= 1000000000000.0f)
            res = (val / 1000000000000.0f).ToString("F2") + "T";
        return res;
    }

    //here we update our GUI
    public void UpdateMoney(float val)
    {
        moneyText.text = MoneyParser(val);
    }
    public void UpdateCrystals(int val)
    {
        premiumText.text = val.ToString();
    }
    public void UpdateBonusText(float val)
    {
        bonusText.text = "X" + val.ToString("0.00");
    }

    //here we update top panel
    public void UpdateEraStatus(int val, int levelRequired, int prevLev)
    {
        // val combines a level and a step as level × 11 + step. For example, val 57 gives an arrow
        // fill of 2/10 and level 5. With prevLev 0 and levelRequired 10, the circle fill is 1 −
        // 5/10 = 0.5.
        eraArrow.fillAmount = (val % 11) / 10.0f;
        eraCircle.fillAmount = 1.0f - (float)((val / 11) - prevLev) / (float)(levelRequired - prevLev);
        if (val / 11 > 0)
        {
            curLevel.text = (val / 11).ToString();
        }
        else
        {
            curLevel.text = string.Empty;
        }
        nextLevel.text = levelRequired.ToString();
    }

    public void UpdateHallowStatus(int val)
    {
        eraArrow.fillAmount = (val % 11) / 10.0f;
        // The circle empties over cycles of five levels. For example, val 57 gives level 5, a
        // remainder of 0 and a full circle, and the label shows 6.
        eraCircle.fillAmount = 1.0f - ((val / 11) % 5) / 5.0f;
        curLevel.text = (val / 11 + 1).ToString();
        nextLevel.text = 5.ToString();
    }

    public void UpdateEnemyStatus(float enemyX, float heroX)
    {
    }

    /// <summary>
    /// Call this before a new race so the faces can move back to the start.
    /// </summary>
    public void ResetPositions()
    {
        oldHeroX = -1000;
        oldEnemyX = -1000;
    }
    //and here raceStatus
    public void UpdatePositions(float enemyX, float heroX, float startX, float finishX, bool isUpdate = false)
    {
        // The hero fill is not clamped here, but the enemy value is held between 0 and 1 below.
        raceStatus.fillAmount = (heroX - startX) / (finishX - startX);
        float enFilled = (enemyX - startX) / (finishX - startX);
        if (enFilled > 1.0f)
            enFilled = 1.0f;
        if (enFilled < 0.0f)
            enFilled = 0.0f;
        // Maps the fill onto a bar centred at zero. For example, width 400 and fill 0.25 give −200
        // + 100 = −100.
        float hp = -raceStatus.localSize.x / 2 + raceStatus.fillAmount * raceStatus.localSize.x;
        // Faces only move forward; a smaller position is ignored until ResetPositions.
        if (hp > oldHeroX)
        {
            heroFace.transform.localPosition = new Vector3(hp, -22.5f, 0);
            oldHeroX = hp;
        }

        float ep = -raceStatus.localSize.x / 2 + enFilled * raceStatus.localSize.x;
        if (ep > oldEnemyX)
        {
            enemyFace.transform.localPosition = new Vector3(ep, -22.5f, 0);
            oldEnemyX = ep;
        }
    }
}
