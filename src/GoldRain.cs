/*
 * Drops coin prefabs under a parent widget at random horizontal positions, either as a 100-coin
 * rain 0.1 seconds apart or as a small burst from SpawnOnFinish. A delayed DropCoin coroutine
 * creates each coin, places it and sets its CoinJump value. A rain counter keeps isActive true
 * while any rain's 30-second timer is running, and a separate 10-second cooldown gates the
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class GoldRain : MonoBehaviour {
    public GameObject parent;
    CoinTweener ctw;
    public GameObject prefab;
    private float cooldown;
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    UIWidget p;
    Vector3 coinPos;
    float maxLength;
    public bool isActive;
    int rains;
    // Use this for initialization
    void Start () {
        isActive = false;
        maxLength = 10800;
        cooldown = 0;
        p = parent.GetComponent<UIWidget>();
        coinPos = new Vector3(0, 0, 0);
        ctw = parent.GetComponent<CoinTweener>();
    }


    /// <summary>
    /// Position is local to the parent: x is random across its width, e.g. a width of 600 gives
    /// -300 to 300, and y is fixed at a third of its height.
    /// </summary>
    IEnumerator DropCoin(float s, float x = 1, bool isCrystal = false)
    {
        yield return new WaitForSeconds(s);
        int w = p.width;
        int h = p.height;
        coinPos.x = Random.Range(-w / 2f, w / 2f);
        coinPos.y = (h / 3f);
        GameObject newCoin = Instantiate(prefab, parent.transform);
        newCoin.transform.localPosition = coinPos;
        newCoin.GetComponent<CoinJump>().x = x;
        if (isCrystal)
        {
            newCoin.GetComponent<CoinJump>().isCrystal = true;
        }
    }

    public void SpawnOnFinish(int num = 4, float x = 1, bool isCrystal = false)
    {
        for (int i = 0; i < num; i++)
        {
            StartCoroutine(DropCoin(0.01f, x, isCrystal));
        }
    }
    IEnumerator Disable()
    {
        yield return new WaitForSeconds(30.0f);
        // Each rain's timer decrements the counter. For example, rains at 0 s and 12 s leave it at
        // 1 at 30 s and at 0 at 42 s, which is when isActive clears.
        if (--rains == 0)
            isActive = false;
    }

    /// <summary>
    /// isActive lasts 30 s after the last rain, but the buttons unlock after the 10 s cooldown.
    /// </summary>
    public void ActivateGoldRain()
    {
        isActive = true;
        rains++;
        StartCoroutine(Disable());
        cooldown = 10;
        foreach (UIButton button in myBtns)
        {
            button.isEnabled = false;
        }
        for (int i = 0; i < 100; i++)
        {
            StartCoroutine(DropCoin(0.1f*i, 100.0f,false));
        }
        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }
    // Update is called once per frame
    void Update () {
        cooldown -= Time.deltaTime;
        foreach (UI2DSprite uI2D in myFades)
        {
            uI2D.fillAmount = (cooldown / 10);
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
