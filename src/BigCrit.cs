/*
 * Runs a timed critical-hit boost that lasts 900 seconds of play and carries over between sessions
 * through PlayerPrefs. ActivateMe sets the full time and disables the linked buttons. Update
 * counts the time down, saves it every frame and drains the fade sprites. Each frame it also sends
 * 10 or 0 to GameController.ApplyCrit2, and once the time runs out the buttons come back.
 */
using UnityEngine;

public class BigCrit : MonoBehaviour {
    public bool isActive;

    public UIButton[] myBtns;
    public UI2DSprite[] myFades;

    private float maxLength;
    float abitityTime = 300;

    void Start () {
        maxLength = 900.0f;
        isActive = false;
        abitityTime = 0;
        abitityTime = PlayerPrefs.GetFloat("BigCrit", 0f);
        // Any positive saved remainder resumes the boost and keeps the buttons locked until it
        // expires.
        if (abitityTime > 0)
        {
            isActive = true;
            foreach (UIButton button in myBtns)
            {
                button.isEnabled = false;
            }
        }
    }

    void Save()
    {
        PlayerPrefs.SetFloat("BigCrit", abitityTime);
    }

    public void ActivateMe()
    {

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
            uI2D.fillAmount = abitityTime / maxLength;
        }

        if(abitityTime <= 0)
        {
            isActive = false;
            foreach (UIButton button in myBtns)
            {
                button.isEnabled = true;
            }
        }

        if(isActive)
        {
            GameController.Instance.ApplyCrit2(10f);
        }
        else
        {
            GameController.Instance.ApplyCrit2(0f);
        }

    }
}
