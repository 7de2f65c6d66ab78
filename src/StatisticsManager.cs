/*
 * Keeps fourteen player statistics in a list indexed by the Type enum. Awake loads each value from
 * PlayerPrefs and creates one StatPanel row per statistic in a scrolling table. The Set and Add
 * overloads change a value, refresh its label through UpdateText and save it under "stat_" plus
 * the enum name. GetStat truncates the stored float to an int, and other scripts reach the manager
 * through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

public class StatisticsManager : MonoBehaviour
{
    /// <summary>
    /// Each member's position is its list index and its row position, and names must follow the
    /// same order.
    /// </summary>
    public enum Type
    {
        totalTaps,
        critChance,
        speedBonus,
        tapMult,
        goldMult,
        professorMoon,
        totalCards,
        maxLevel,
        totalGold,
        totalCrystals,
        totalRaces,
        totalBosses,
        rouletteTimes,
        totalTime
    };

    public static StatisticsManager Instance;

    [SerializeField]
    private GameObject statPrefab;

    [SerializeField]
    private UITable par;

    [SerializeField]
    private UIScrollView scrollView;

    [System.Serializable]
    public class StatInfo
    {
        public Type type;
        public string name;
        public float value;

        public UILabel label;
        public UILabel label2;
    }

    public List<StatInfo> statInfos;
    /// <summary>
    /// Display labels, indexed by Type.
    /// </summary>
    private string[] names = { "Total Taps", "Crit Chance", "Speed Bonus", "Tap Multiplier", "Gold Multiplier", "Character Gifts", "Cards Found", "Max Level", "Gold Earned", "Crystals Earned", "Races Won", "Bosses Won", "Roulette Taps","Total Time"};


    void UpdateText(Type t)
    {
        // Plain ToString is the default, and the checks below overwrite it for time, gold and the
        // two-decimal stats, so a critChance of 0.5 shows 0.50.
        statInfos[(int)t].label2.text = statInfos[(int)t].value.ToString();

        if (t == Type.totalTime)
        {
            statInfos[(int)t].label2.text = UIController.Instance.TimeParser(statInfos[(int)t].value);
        }

        if (t == Type.totalGold)
        {
            statInfos[(int)t].label2.text = UIController.Instance.MoneyParser(statInfos[(int)t].value);
        }

        if (t == Type.critChance || t == Type.speedBonus)
        {
            statInfos[(int)t].label2.text = statInfos[(int)t].value.ToString("0.00");
        }
    }

    public void SetStat(Type t, float val)
    {
        statInfos[(int)t].value = val;
        UpdateText(t);
        // Saved on every change under a key such as stat_totalTaps.
        PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type.ToString(), statInfos[(int)t].value);
    }

    /// <summary>
    /// Behaves like the float overload, and the value is still stored and saved as a float.
    /// </summary>
    public void SetStat(Type t, int val)
    {
        statInfos[(int)t].value = val;
        UpdateText(t);
        PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type.ToString(), statInfos[(int)t].value);
    }

    public void AddStat(Type t, float val)
    {
        statInfos[(int)t].value += val;
        UpdateText(t);
        PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type.ToString(), statInfos[(int)t].value);
    }

    public void AddStat(Type t, int val)
    {
        statInfos[(int)t].value += val;
        UpdateText(t);
        PlayerPrefs.SetFloat("stat_" + statInfos[(int)t].type.ToString(), statInfos[(int)t].value);
    }

    public int GetStat(Type t)
    {
        // Truncates toward zero, so 12.9 returns 12.
        return (int)statInfos[(int)t].value;
    }

    void Awake()
    {
        Instance = this;

        // A new list replaces anything assigned in the inspector.
        statInfos = new List<StatInfo>();
        // The count 14 matches the Type members and the names entries, so adding a statistic means
        // updating all three.
        for(int i = 0;i<14;i++)
        {
            GameObject newPanel = Instantiate(statPrefab, par.gameObject.transform);
            StatInfo info = new StatInfo();
            info.type = (Type)i;
            info.name = names[i];
            // A missing key gives 0 on a first run.
            info.value = PlayerPrefs.GetFloat("stat_"+info.type.ToString(), 0);
            
            info.label = newPanel.GetComponent<StatPanel>().statName;
            info.label2 = newPanel.GetComponent<StatPanel>().statValue;
            statInfos.Add(info);

            // Passing the scroll view lets a drag on a row scroll the list.
            newPanel.GetComponent<UIDragScrollView>().scrollView = scrollView;
            info.label.text = info.name;
            // The first text is plain ToString, and time and gold formatting apply only after the
            // first Set or Add runs UpdateText.
            info.label2.text = info.value.ToString();
        }
        // Lays the newly created rows out in the table.
        par.Reposition();
    }
}
