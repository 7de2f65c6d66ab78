/*
 * Holds inspector data for every upgrade. In Awake it copies each entry's costs, coefficients,
 * name, type, group, max level, icon and mps onto the linked Upgrade component. Upgrade.Awake
 * reads these values to restore its level, cost and boost, so this copy has to happen before that.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    [System.Serializable]
    public class UpgradeInfo
    {
        public Tab tab;
        public Group group;
        public string name;
        public int type;
        public int maxLevel;
        public float basicCost;
        public float costCoeff;
        public float basicBoost;
        public float boostCoeff;

        /// <summary>
        /// Receives this entry's values, and it must be assigned or Awake throws on the first
        /// access.
        /// </summary>
        public Upgrade link;

        public Sprite icon;

        public float mps;

    }

    public UpgradeInfo[] upgradeInfos;

    public Sprite progressBack1;
    public Sprite progressBack2;
    public Sprite progressFill1;
    public Sprite progressFill2;

    public enum Tab
    {
        panel1,
        panel2
    }

    /// <summary>
    /// Upgrade adds boosts and shows MPS for car, pets and common, adds boosts for boosters after
    /// level 1, prices premium in crystals, and refreshes the GUI every 20 racer levels.
    /// </summary>
    public enum Group
    {
        racer,
        boosters,
        premium,
        car,
        common,
        pets
    }
    // Use this for initialization
    void Awake () {
        foreach (var info in upgradeInfos)
        {
            info.link.basicBoost = info.basicBoost;
            info.link.basicCost = info.basicCost;
            info.link.boostCoeff = info.boostCoeff;
            info.link.costCoeff = info.costCoeff;
            info.link.myName.text = info.name;
            info.link.type = info.type;
            info.link.group = info.group;
            info.link.maxLevel = info.maxLevel;

            info.link.icon.sprite2D = info.icon;
            info.link.mps = info.mps;
        }
	}
}
