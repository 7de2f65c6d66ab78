/*
 * A seven-day reward calendar. Once a day has passed since the last claim, Update shows the
 * current day's pin. OpenAvailable claims it, stores the claim time and day count, and opens
 * PrizeMenu with that day's reward.
 */
using UnityEngine;
using System;

public class SevenDays : MonoBehaviour
{
    public GameObject[] openedPins;
    public GameObject[] activePins;
    public int activeIndex = 0;
    public int daysPassed = 0;

    public float dayTime;
    public float cd;
    private float pastTime;

    public static double Timestamp(DateTime dateTime) {
        // Seconds since a fixed reference point; only differences between timestamps are used.
        return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
    }

    public void OpenAvailable() {
        daysPassed++;
        PlayerPrefs.SetFloat("DailyLeft", (float)Timestamp(System.DateTime.Now));
        PlayerPrefs.SetInt("DaysPassed", daysPassed);
        activePins[activeIndex].SetActive(false);
        if (activeIndex == 0) {
            PrizeMenu.Instance.OpenMe(562.5f, 1);
        } else {
            // Day k pays k x 5 crystals and k x 5 x 300 x 10 / 16 gold: day 2 gives 10 crystals
            // and 1875 gold.
            PrizeMenu.Instance.OpenMe(activeIndex * 5 * 300 * 10 / 4.0f / 4.0f, activeIndex * 5);
        }
        activeIndex++;
        if (activeIndex > 6) {
            activeIndex = 0;
        }
    }

    void Awake() {
        dayTime = 86400;
    }

    void Start()
    {
        daysPassed = 0;
        daysPassed = PlayerPrefs.GetInt("DaysPassed", 0);
        activeIndex = daysPassed;
        // openedPins must hold at least daysPassed entries, since each passed day marks its pin.
        if (activeIndex > 7) {
            activeIndex = 0;
        }
        for (int i = 0; i < daysPassed; i++) {
            openedPins[i].SetActive(true);
        }
    }

    void Update()
    {
        pastTime = PlayerPrefs.GetFloat("DailyLeft", dayTime);
        // With no saved claim, pastTime is 86400, so cd is negative at once and the first reward
        // is available.
        cd = dayTime - ((float)Timestamp(System.DateTime.Now) - pastTime);
        if (cd <= 0)
        {
            if (activeIndex > 6) {
                activeIndex = 0;
            }
            openedPins[activeIndex].SetActive(true);
            activePins[activeIndex].SetActive(true);
            // After a full week the opened marks clear back to the first day; the zero count is
            // stored when OpenAvailable next saves DaysPassed.
            if (daysPassed >= 7) {
                daysPassed = 0;
                foreach (var item in openedPins) {
                    item.SetActive(false);
                }
                openedPins[0].SetActive(true);
            }
        }
    }
}
