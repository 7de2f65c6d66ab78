/*
 * Holds one roulette segment's reward type, chance, angle, sprite and amount, and shows the amount
 * on its label.
 */
using UnityEngine;

public class RoulettePrize : MonoBehaviour {
   public RewardManager.RewardType type;
   public float angle;
   public Sprite sprite;
   public UI2DSprite portrait;

   public int num;
   public UILabel text;

   public int chance = 10;

    void Awake() {
        text.text = num.ToString("0");
        portrait.sprite2D = sprite;
    }

    public void ItemInit(RewardManager.RewardType _type, int _chance, float _angle, Sprite _sprite, int _num) {
        text.text = _num.ToString("0");
        if (_type == RewardManager.RewardType.money) {
            text.text = UIController.Instance.MoneyParser(_num);
        }
        portrait.sprite2D = _sprite;
        type = _type;
        chance = _chance;
        angle = _angle;
        sprite = _sprite;
        num = _num;
        RecalculateGold(_num);
    }

    /// <summary>
    /// For money, num becomes 750 x the base quantity x the money multipliers, truncated: quantity
    /// 5 with both multipliers at 1 gives 3750. Because num is overwritten, callers pass the base
    /// quantity rather than num.
    /// </summary>
    public void RecalculateGold(int _num) {
        if (type == RewardManager.RewardType.money) {
            num = (int)(750 * _num * GameController.Instance.moneySmallMultiplier * GameController.Instance.globalPassiveBoost);
            text.text = UIController.Instance.MoneyParser(num);
        }
    }
}
