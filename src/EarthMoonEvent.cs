/*
 * The same pattern, moving right: ten seconds after enabling it drifts toward x 1300 at half the
 * rate and hides past 949. A click hides it and opens the ad popup with false.
 */
using UnityEngine;

public class EarthMoonEvent : MonoBehaviour {

	public float timerToLeave = 0;
	
	// Use this for initialization
	void Start ()
	{
		timerToLeave = 10;
	}
	
	void OnEnable()
	{
		timerToLeave = 10;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localPosition.x >= 949)
			this.gameObject.SetActive(false);

		timerToLeave -= Time.deltaTime;
		if (timerToLeave <= 0)
			transform.localPosition = Vector3.Lerp(transform.localPosition,new Vector3(1300, transform.localPosition.y, 0), Time.deltaTime/2);
		
	}

	// ReSharper disable once InconsistentNaming
	private void OnClick()
	{
		this.gameObject.SetActive(false);
		AdsManager.Instance.OpenAdvPopup(false);
		StatisticsManager.Instance.AddStat(StatisticsManager.Type.professorMoon,1);
		AchieveManager.Instance.AddLevel(AchieveManager.Type.PrizesOpened, 1);
		Debug.Log("Cliiick!");
	}
}
