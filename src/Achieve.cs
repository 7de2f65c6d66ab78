/*
 * Tracks one achievement with five target tiers, keeping its progress and its count of claimed
 * rewards in PlayerPrefs under keys built from its type. AchieveManager sets type and levels and
 * then calls Load. Later progress arrives through AddLevel or SetLevel, which each save and
 * redraw. GetReward pays crystals for the current tier and moves on to the next. UpdateUI shows
 * the current tier's target, or a full bar once all five tiers are claimed.
 */
using System;
using UnityEngine;

public class Achieve : MonoBehaviour
{
	public AchieveManager.Type type;

	public string achieveName;

	public float[] levels;

	public GameObject btnGet;

	public int crystals;

	private float level;

	/// <summary>
	/// Count of claimed tiers, 0 to 5. It is also the index into levels of the current target, so
	/// levels needs at least five entries.
	/// </summary>
	private int rewardNum;

	[Space(5f)]
	public UI2DSprite icon;

	public UILabel label;

	public UILabel rewardAmount;

	public UI2DSprite statusFill;

	public GameObject[] dots;

	/// <summary>
	/// Lets UpdateUI raise the new-item indicator only once per reached tier; GetReward sets it
	/// back for the next tier.
	/// </summary>
	private bool isShow = true;

	private void Start()
	{
	}

	private void Awake()
	{
	}

	public void Load()
	{
		level = 0f;
		rewardNum = 0;
		level = PlayerPrefs.GetFloat("achieve_level_" + type.ToString(), 0f);
		rewardNum = PlayerPrefs.GetInt("achieve_reward_" + type.ToString(), 0);
		UpdateUI();
	}

	private void OnEnable()
	{
		UpdateUI();
	}

	private void Save()
	{
		PlayerPrefs.SetFloat("achieve_level_" + type.ToString(), level);
		PlayerPrefs.SetInt("achieve_reward_" + type.ToString(), rewardNum);
	}

	public void AddLevel(float val)
	{
		level += val;
		Save();
		UpdateUI();
	}

	public void AddLevel(int val)
	{
		level += val;
		Save();
		UpdateUI();
	}

	public void SetLevel(int val)
	{
		level = val;
		Save();
		UpdateUI();
	}

	public void GetReward()
	{
		// The reward grows with the tier: the first claim gives 5 crystals and the fifth gives 25.
		GameController.Instance.AddCrystals((rewardNum + 1) * 5);
		UIController.Instance.ActivateNew(3, false);
		isShow = true;
		rewardNum++;
		Save();
		UpdateUI();
	}

	public void UpdateUI()
	{
		if (rewardNum < 5)
		{
			rewardAmount.text = ((rewardNum + 1) * 5).ToString();
			if (level < levels[rewardNum])
			{
				btnGet.SetActive(false);
			}
			else
			{
				if (isShow)
				{
					UIController.Instance.ActivateNew(3, true);
					isShow = false;
				}
				btnGet.SetActive(true);
			}
			// Example: level 30 against a target of 50 gives a fill of 0.6.
			statusFill.fillAmount = level / levels[rewardNum];
			label.text = achieveName + ": " + level.ToString("0") + "/" + levels[rewardNum].ToString("0");
			if (type == AchieveManager.Type.TotalGold)
			{
				label.text = achieveName + ": " + UIController.Instance.MoneyParser(level) + "/" + UIController.Instance.MoneyParser(levels[rewardNum]);
			}
			if (type == AchieveManager.Type.TimeInGame)
			{
				label.text = achieveName + ": " + UIController.Instance.TimeParser(level) + "/" + UIController.Instance.TimeParser(levels[rewardNum]);
			}
			// One dot per claimed tier: with rewardNum 2, dots 0 and 1 are shown.
			for (int i = 0; i < dots.Length; i++)
			{
				dots[i].SetActive(rewardNum > i);
			}
		}
		else
		{
			rewardAmount.text = string.Empty;
			btnGet.SetActive(false);
			statusFill.fillAmount = 1f;
			// With all five tiers claimed, the label shows the last target over itself.
			label.text = achieveName + ": " + levels[4].ToString("0") + "/" + levels[4].ToString("0");
			if (type == AchieveManager.Type.TotalGold)
			{
				label.text = achieveName + ": " + UIController.Instance.MoneyParser(levels[4]) + "/" + UIController.Instance.MoneyParser(levels[4]);
			}
			if (type == AchieveManager.Type.TimeInGame)
			{
				label.text = achieveName + ": " + UIController.Instance.TimeParser(levels[4]) + "/" + UIController.Instance.TimeParser(levels[4]);
			}
			for (int j = 0; j < dots.Length; j++)
			{
				dots[j].SetActive(true);
			}
		}
	}
}
