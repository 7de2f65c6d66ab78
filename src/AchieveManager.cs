/*
 * Builds one achievement panel per Type value at Awake and routes progress updates to them by enum
 * index. Each panel gets its type, name, icon and five thresholds from achieveInfos at the same
 * index before Load reads its saved state. For this to work, achieveInfos must list at least
 * eleven entries in enum order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchieveManager : MonoBehaviour
{
	[Serializable]
	public class AchieveInfo
	{
		public float[] levels;

		public string names;

		public Sprite icon;
	}

	public enum Type
	{
		Taps,
		TimeInGame,
		TotalGold,
		TotalCrystals,
		RacesWon,
		RouletteTaps,
		BossesWon,
		ErasOpened,
		PowerUps,
		PrizesOpened,
		TotalCards
	}

	public static AchieveManager Instance;

	[SerializeField]
	private GameObject achievePrefab;

	[SerializeField]
	private UITable par;

	[SerializeField]
	private UIScrollView scrollView;

	public List<AchieveInfo> achieveInfos;

	public Achieve[] achieves;

	private void Awake()
	{
		Instance = this;
		achieves = new Achieve[11];
		for (int i = 0; i < 11; i++)
		{
			// Panels become children of the table, which Reposition lays out once all eleven
			// exist.
			GameObject newPanel = UnityEngine.Object.Instantiate(achievePrefab, par.gameObject.transform);
			achieves[i] = newPanel.GetComponent<Achieve>();
			achieves[i].type = (Type)i;
			achieves[i].achieveName = achieveInfos[i].names;
			achieves[i].icon.sprite2D = achieveInfos[i].icon;
			for (int j = 0; j < 5; j++)
			{
				achieves[i].levels[j] = achieveInfos[i].levels[j];
			}
			achieves[i].Load();
			newPanel.GetComponent<UIDragScrollView>().scrollView = scrollView;
		}
		par.Reposition();
	}

	public void AddLevel(Type type, float val)
	{
		// Indexing by the enum value works because Awake stored panel i with type (Type)i.
		achieves[(int)type].AddLevel(val);
	}

	public void AddLevel(Type type, int val)
	{
		achieves[(int)type].AddLevel(val);
	}

	public void SetLevel(Type type, int val)
	{
		achieves[(int)type].SetLevel(val);
	}
}
