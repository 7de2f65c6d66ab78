/*
 * Runs a small speed power-up that lasts 30 seconds and then cools down for 1800 seconds. Both
 * timers are saved to PlayerPrefs every frame and restored in Start. Update feeds
 * GameController.ApplySpeed1 the factor in force, 1.15 plus a share per upgrade level while active
 * and 1 otherwise, and keeps the buttons, fades and countdown labels in step. While BigSpeed is
 * active, the remaining time does not count down and 1 is applied.
 */
using UnityEngine;

public class SmallSpeed : MonoBehaviour
{
    private bool isActive;
    private float abitityTime = 30;
    public Upgrade myUpgrade;
    private float cooldown = 1800;

    public UIButton[] myBtns;

    public UI2DSprite[] myFades;
    public UILabel[] myCDs;

    public BigSpeed myPremium;

    void Start()
    {
        isActive = false;

        abitityTime = PlayerPrefs.GetFloat("SmallSpeedLeft", 0);
        if (abitityTime > 0)
        {
            isActive = true;
        }

        // A saved cooldown resumes where it stopped; time with the game closed does not shorten
        // it.
        cooldown = PlayerPrefs.GetFloat("SmallSpeedCD", 0);
        if (cooldown <= 0)
        {
            foreach (UIButton ui in myBtns) ui.isEnabled = true;
        }
        else
        {
            foreach (UIButton ui in myBtns) ui.isEnabled = false;
        }
    }

    public void ActivateMe()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Bonus"]);
        isActive = true;
        abitityTime = 30;
        foreach (UIButton ui in myBtns) ui.isEnabled = false;
        cooldown = 1800;

        // Each activation counts toward the PowerUps achievement.
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1); 
    }

    private void Save()
    {
        PlayerPrefs.SetFloat("SmallSpeedCD", cooldown);
        PlayerPrefs.SetFloat("SmallSpeedLeft", abitityTime);
    }

    void Update()
    {
        cooldown -= Time.deltaTime;

        Save();

        foreach (UI2DSprite fade in myFades)
        {
            fade.fillAmount = cooldown / 1800;
        }

        if (!myPremium.isActive)
        {
            abitityTime -= Time.deltaTime;
            if (abitityTime <= 0)
            {
                isActive = false;
                foreach (UILabel l in myCDs) l.gameObject.SetActive(false);
            }
            else
            {
                foreach (UILabel l in myCDs)
                {
                    l.gameObject.SetActive(true);
                    l.text = abitityTime.ToString("0");
                }
            }

            if (cooldown <= 0)
            {
                foreach (UIButton ui in myBtns) ui.isEnabled = true;
            }
            if (isActive)
            {
                // Example: upgrade level 50 gives 1.15 + 0.05 = 1.2.
                GameController.Instance.ApplySpeed1(1.15f + 0.001f * myUpgrade.level);
            }
            else
            {
                GameController.Instance.ApplySpeed1(1);
            }
        }
        else
        {
            GameController.Instance.ApplySpeed1(1);
        }

        foreach (UIButton ui in myBtns)
        {
            // A button shows only when the upgrade is bought and BigSpeed is off. It must also be
            // either ready or within the first 30 seconds after activation, while the cooldown is
            // still 1770 or more.
            ui.gameObject.SetActive(myUpgrade.level > 0 && (cooldown >= 1770 || cooldown <= 0) && !myPremium.isActive);
        }
    }
}
