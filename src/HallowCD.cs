/*
 * Runs a 24-hour cooldown. A click saves the current time under "HallowCD", and Update compares
 * the saved time with now every frame. The fader is shown while time remains, and the label shows
 * the remaining seconds as hours:minutes:seconds.
 */
using UnityEngine;
using System;

public class HallowCD : MonoBehaviour
{
    public GameObject fader;
    public UILabel cdText;
    public float cd;
    float pastTime;
    public float freeCD = 60.0f * 60.0f;

    void Awake()
    {
        freeCD = 60.0f * 60.0f * 24;
    }

    public static double Timestamp(DateTime dateTime)
    {
        return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
    }

    private void OnClick()
    {
        PlayerPrefs.SetFloat("HallowCD", (float)Timestamp(DateTime.Now));
    }

    void Update()
    {

        // With nothing saved, the default equals freeCD, so almost the whole span since the
        // reference moment counts as elapsed and the fader stays hidden.
        pastTime = PlayerPrefs.GetFloat("HallowCD", freeCD);
        cd = freeCD - ((float)Timestamp(DateTime.Now) - pastTime);
        if (cd <= 0)
        {
            fader.gameObject.SetActive(false);
        }
        else
        {
            fader.gameObject.SetActive(true);
        }
        // The label is written even after the wait ends, when cd is already negative.
        cdText.text = UIController.Instance.TimeParser(cd);
    }
}
