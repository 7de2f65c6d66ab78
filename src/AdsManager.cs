/*
 * Periodically slides in two ad offers. The earth-moon object appears every 35 seconds, and from
 * era level 30 on the professor object appears every 180 seconds; each tween restarts from its
 * start position.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;

	public GameObject deLorian;

	public float deTimer;

	public GameObject earthMoon;

	public float emTimer;

	public GameObject advMenu;

	public GameObject advTitleProf;

	public GameObject advTitleMoon;

	public void OpenAdvPopup(bool isProf)
	{
		advMenu.SetActive(true);
		advTitleProf.SetActive(isProf);
		advTitleMoon.SetActive(!isProf);
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		deTimer = 180f;
		emTimer = 35f;
	}

	private void Professor()
	{
		deTimer -= Time.deltaTime;
		if (deTimer <= 0f)
		{
			// If the object is still showing, nothing is replayed, but the timer still resets, so
			// the next try comes a full period later.
			if (!deLorian.activeInHierarchy)
			{
				TweenPosition tween = deLorian.GetComponent<TweenPosition>();
				tween.ResetToBeginning();
				tween.PlayForward();
				deLorian.SetActive(true);
			}
			deTimer = 180f;
		}
	}

	private void EarthMoon()
	{
		emTimer -= Time.deltaTime;
		if (emTimer <= 0f)
		{
			if (!earthMoon.activeInHierarchy)
			{
				TweenPosition tween = earthMoon.GetComponent<TweenPosition>();
				tween.ResetToBeginning();
				tween.PlayForward();
				earthMoon.SetActive(true);
			}
			emTimer = 35f;
		}
	}

	private void Update()
	{
		EarthMoon();
		if (EraManager.Instance.currentLevel >= 30)
		{
			Professor();
		}
	}
}
