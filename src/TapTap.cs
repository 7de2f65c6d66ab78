/*
 * Handles taps on a play area: each click adds to the tap statistic and achievement, and a click
 * above the floor spawns a coin prefab and a finger sprite at its position. It also runs a timed
 * auto-tap ability, where ActivateMe starts a 30 s run and an 1800 s cooldown. While any press is
 * held during the run, Update calls TapMoney every deltaTime seconds. The remaining time and the
 * cooldown are saved to PlayerPrefs every frame and restored in Start. While myPremium is active,
 * the run timer and the auto taps pause, but the cooldown keeps counting.
 */
using UnityEngine;

public class TapTap : MonoBehaviour
{
    public GameObject parent;
    private CoinTweener ctw;
    public GameObject prefab;
    public bool isActive = false;
    private bool isAuto = false;
    private float timer = 0;

    public GameObject tapPrefab;

    public Upgrade myUpgrade;
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public UILabel[] myCDs;
    public FiftyTaps myPremium;

    private GameObject myCoin;

    private UIWidget parentWidget;

    /// <summary>
    /// Seconds left in the ability, loaded in Start and set to 30 by ActivateMe.
    /// </summary>
    float abitityTime = 30;
    /// <summary>
    /// Seconds until the buttons re-enable, where 1800 s is 30 minutes, and the fades show cooldown
    /// divided by 1800.
    /// </summary>
    float cooldown = 1800f;
    /// <summary>
    /// Interval between auto taps while the ability runs.
    /// </summary>
    float deltaTime = 0.1f;

    /// <summary>
    /// Presses minus releases, and auto tapping runs only while this count is above zero.
    /// </summary>
    public int fingers = 0;

    /// <summary>
    /// False only inside AutoClick, so automatic coins spawn without the finger sprite.
    /// </summary>
    private bool isFinger = true;

    // Use this for initialization
    void Start()
    {
        timer = deltaTime;
        isAuto = false;

        abitityTime = PlayerPrefs.GetFloat("TapTapLeft", 0);
        // Example: upgrade level 12 gives 5 + 12/5 = 7 under integer division, so one auto tap
        // every 1/7 ≈ 0.143 s.
        if(abitityTime > 0) { isActive = true; deltaTime = 1.0f / (5 + myUpgrade.level / 5); }

        cooldown = PlayerPrefs.GetFloat("TapTapCD", 0);
        ctw = parent.GetComponent<CoinTweener>();

        // A saved cooldown at or below zero has expired, so the buttons start enabled.
        if (cooldown <= 0)
        {
            foreach (var btn in myBtns)
            {
                btn.isEnabled = true; ;
            }
        }
        else
        {
            foreach (var btn in myBtns)
            {
                btn.isEnabled = false; ;
            }
        }

        parentWidget = transform.parent.GetComponent<UIWidget>();
    }

    private void OnClick()
    {
        // Every click is counted, even one outside the coin area.
        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalTaps, 1);
        AchieveManager.Instance.AddLevel(AchieveManager.Type.Taps, 1);

        Vector3 pos = new Vector3(Input.mousePosition.x,Input.mousePosition.y, 0);
        // Viewport coordinates run from 0 to 1 across the camera view and are scaled by the
        // widget's size below.
        Vector3 point = Camera.main.ScreenToViewportPoint(pos);
        int widthW = parentWidget.width;
        int heightW = parentWidget.height;
        // Offsets from the widget centre, e.g. viewport x 0.75 in an 800-wide widget gives
        // 0.75*800-400 = 200.
        float offsetX = point.x * widthW- widthW/2f;
        float offsetY = point.y * heightW- heightW/2f;
        // Keeps the click inside the widget horizontally and below its top edge, and the next
        // check sets the lower bound.
        if (offsetX <= (widthW / 2f) && offsetX >= -(widthW / 2f) && offsetY <= heightW / 2f)
        {
            // The lower bound is 75 units above the floor's world y scaled by half the widget
            // height.
            if (offsetY >= (75 + ctw.floor.transform.position.y * heightW / 2))
            {
                myCoin = Instantiate<GameObject>(prefab, parent.transform);
                myCoin.transform.localPosition = new Vector3(offsetX, offsetY, 0);

                if (isFinger)
                {
                    GameObject tap = Instantiate<GameObject>(tapPrefab, parent.transform);
                    tap.transform.localPosition = new Vector3(offsetX, offsetY, 0);
                }
            }
        }
    }


    void AutoClick(float coinValue = 1)
    {
        // Auto taps spawn a coin without the finger sprite. The flag is restored straight after.
        // A tap outside the coin area spawns none, and an older coin is left as it is.
        myCoin = null;
        isFinger = false;
        OnClick();
        isFinger = true;
        // Update passes 10 for its bonus coin, and the default is 1.
        if (myCoin) { myCoin.GetComponent<CoinJump>().x = coinValue; }
    }

    void OnPress(bool isPressed)
    {
        // Not clamped, so the count stays right only when each press is paired with a release.
        if (isPressed) { fingers++; }
        else { fingers--; }

        if (isActive)
        {
            // Auto tapping needs an active ability and at least one held press.
            isAuto = fingers > 0;
            // On release the timer resets, so the next hold waits one full interval before its
            // first auto tap.
            if (!isPressed) { timer = deltaTime; }
        }
    }

    public void ActivateMe()
    {
        // Needs a clip named Bonus in the sound dictionary, or the indexer throws.
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Bonus"]);  
        isActive = true;
        abitityTime = 30;

        deltaTime = 1.0f / (5 + myUpgrade.level / 5);

        foreach(var btn in myBtns)
        {
            btn.isEnabled = false;
        }

        // The cooldown starts with the 30 s run, so a cooldown of 1770 or more marks the active
        // window used in Update.
        cooldown = 1800f;
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    void Save()
    {
        PlayerPrefs.SetFloat("TapTapCD", cooldown);
        PlayerPrefs.SetFloat("TapTapLeft", abitityTime);
    }

    // Update is called once per frame
    void Update()
    {
        // The cooldown drops every frame even during premium, and both timers are saved every
        // frame so they survive a restart.
        cooldown -= Time.deltaTime;
        Save();

        foreach (var fill in myFades)
        {
            // Example: 900 s left gives a half-filled fade.
            fill.fillAmount = cooldown / 1800.0f;
        }

        if(!myPremium.isActive)
        {
            abitityTime -= Time.deltaTime;
            if (abitityTime <= 0)
            {
                isActive = false;
                isAuto = false;

                foreach (var me in myCDs)
                {
                    me.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (var me in myCDs)
                {
                    me.gameObject.SetActive(true);
                    // ToString("0") rounds, so 12.6 shows 13.
                    me.text = abitityTime.ToString("0");
                }
            }

            if (cooldown <= 0.0f)
            {
                foreach (var btn in myBtns)
                {
                    btn.isEnabled = true; ;
                }
            }

            if (isAuto)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    // Random.Range(0, 10) returns an int from 0 to 9, so about one auto tap in ten
                    // also spawns a coin worth 10, while TapMoney runs on every auto tap.
                    if (Random.Range(0, 10) == 0) { AutoClick(10); }

                    GameController.Instance.TapMoney();
                    timer = deltaTime;
                }
            }
        }

        foreach (var btn in myBtns)
        {
            // Buttons show only when the upgrade has been bought, premium is off, and either the
            // cooldown is between 1800 and 1770 (the 30 s run) or it has run out.
            btn.gameObject.SetActive(myUpgrade.level>0 && (cooldown>=(1800-30) || cooldown <= 0) && !myPremium.isActive);
        }

    }
}
