/*
 * Runs a real-time cooldown for a free prize chest. Click saves the current time under
 * "FreeChestCD", and Update rereads it every frame to work out the seconds left, set the fader
 * fill, switch the button, light and shop button on once the wait reaches zero, and show either
 * the countdown or "FREE".
 */
using UnityEngine;
using System;

public class FreeChest : MonoBehaviour
{
    public UI2DSprite fader;
    public UILabel cdText;
    public UIButton shopButton;
    public GameObject myButton;
    public GameObject light;
    public float cd;
    float pastTime;
    public float freeCD = 60.0f * 60.0f;
    private void Awake()
    {
        // This replaces both the inspector value and the field default, so the wait is always six
        // hours (21600 seconds).
        freeCD = 6 * 60.0f * 60.0f;
    }

    public static double Timestamp(DateTime dateTime)
    {
        return (dateTime - new DateTime(2018, 10, 30)).TotalSeconds;
    }

    public void Click()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        PrizeMenu.Instance.OpenMe(562.5f, 3, 1.0f);
        PlayerPrefs.SetFloat("FreeChestCD", (float)Timestamp(DateTime.Now));
    }
    void Update()
    {
        
        // With nothing saved, the default equals freeCD, so the elapsed time is nearly the whole
        // span since the reference moment and cd falls far below zero, which shows the chest as
        // free.
        pastTime = PlayerPrefs.GetFloat("FreeChestCD", freeCD);
        cd = freeCD - ((float)Timestamp(DateTime.Now) - pastTime);
        fader.fillAmount = cd / freeCD;
        myButton.SetActive(cd <= 0);
        light.SetActive(cd <= 0);
        shopButton.isEnabled = cd <= 0;
        if (cd > 0.0f)
        {
            cdText.text = UIController.Instance.TimeParser(cd);
        }
        else
        {
            cdText.text = "FREE";
        }
    }
}
