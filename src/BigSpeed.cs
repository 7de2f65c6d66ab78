/*
 * Runs a timed speed boost of 900 seconds whose remaining time is saved to PlayerPrefs every
 * frame, so it carries over between sessions. ActivateMe starts it, shows the effect object and
 * locks the linked buttons. Update counts down, drains the fade sprites and sends 1.5 or 1.0 to
 * GameController.ApplySpeed2 each frame. It hides the effect and unlocks the buttons once the time
 * reaches zero.
 */
using UnityEngine;

public class BigSpeed : MonoBehaviour {
    public bool isActive;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public GameObject myEffect;

    private float maxLength;
    float abitityTime = 300;

    void Start () {
        maxLength = 900.0f;
        isActive = false;
        abitityTime = 0;
        abitityTime = PlayerPrefs.GetFloat("BigSpeed", 0f);
        if (abitityTime > 0)
        {
            myEffect.SetActive(true);
            isActive = true;
            foreach (UIButton button in myBtns)
            {
                button.isEnabled = false;
            }
        }
        else
        {
            myEffect.SetActive(false);
        }
    }

    void Save()
    {
        PlayerPrefs.SetFloat("BigSpeed", abitityTime);
    }

    public void ActivateMe()
    {
        myEffect.SetActive(true);
        isActive = true;
        abitityTime = maxLength;
        foreach (UIButton button in myBtns)
        {
            button.isEnabled = false;
        }
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    void Update () {
        abitityTime -= Time.deltaTime;
        Save();
        foreach (UI2DSprite uI2D in myFades)
        {
            // Fill is the share of time left, e.g. 225 of 900 seconds gives 0.25.
            uI2D.fillAmount = abitityTime / maxLength;
        }

        if(abitityTime <= 0)
        {
            myEffect.SetActive(false);
            isActive = false;
            foreach (UIButton button in myBtns)
            {
                button.isEnabled = true;
            }
        }

        if(isActive)
        {
            GameController.Instance.ApplySpeed2(1.5f);
        }
        else
        {
            GameController.Instance.ApplySpeed2(1.0f);
        }
    }
}
