/*
 * Fires a burst of timed money taps for 30 seconds, then keeps the linked buttons disabled for a
 * 10-second cooldown that the fade sprites show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FiftyTaps : MonoBehaviour {
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    private float cooldown;
    public bool isActive;


    // Use this for initialization
    void Start () {
        isActive = false;
        cooldown = 0;

    }

    IEnumerator Tap(float s)
    {
        yield return new WaitForSeconds(s);
        GameController.Instance.TapMoney();
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(30.0f);
        isActive = false;
    }

    public void Activate50Taps()
    {
        isActive = true;
        StartCoroutine(Disable());
        // Schedules 30 * 15 = 450 coroutines, with tap i landing at i/15 seconds, so 15 taps per
        // second run from 0 to about 29.93 seconds.
        int timing = 15;
        for (int i = 0; i< (30 * timing); i++)
        {
            StartCoroutine(Tap(1f / timing * i));
        }
        cooldown = 10;
        foreach (UIButton button in myBtns)
        {
            button.isEnabled = false;
        }
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    // Update is called once per frame
    void Update () {
        // Cooldown keeps falling below zero after it expires. The buttons re-enable once it
        // reaches zero, 10 seconds after activation, even while taps from the burst are still
        // scheduled.
        cooldown -= Time.deltaTime;
        foreach (UI2DSprite uI2D in myFades)
        {
            uI2D.fillAmount = (cooldown/ 10);
        }
        if (cooldown <= 0)
        {
            foreach (UIButton button in myBtns)
            {
                button.isEnabled = true;
            }
        }
    }
}
