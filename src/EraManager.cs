/*
 * Keeps the saved level count and works out the current era and how far through it the player is.
 * Awake reads PlayerPrefs, finds both, and draws that era's art through ApplyEra. Callers use
 * NextLevel to advance. Update runs CheckEra every frame; it moves to the next era once eraStatus
 * reaches 1 and sends progress to the UI. The Hallow bonus mode uses its own art and counter, and
 * ends after 55 levels.
 */
using UnityEngine;

public class EraManager : MonoBehaviour
{
    public static EraManager Instance;
    public int replays;
    public int eraNum;
    public GameObject neweraPopup;
    public int currentLevel;
    public int currentLevelHallow;
    public int[] requiredLevel;

    public UI2DSprite layer1;
    public UITexture layer2;
    public UITexture layer3;
    public UITexture layer4;
    public UI2DSprite layer5;
    public GameObject snow;
    public GameObject sun;
    public GameObject moon;

    public Sprite[] spritesFor1;
    public Texture[] spritesFor2;
    public Texture[] spritesFor3;
    public Texture[] spritesFor4;
    public Sprite[] spritesFor5;
    public bool isSpecial;
    public Sprite[] specialLevel1;
    public Texture[] specialLevel2;
    public Texture[] specialLevel3;
    public Texture[] specialLevel4;
    public Sprite[] specialLevel5;

    public Sprite[] specialIcon;
    public UI2DSprite currentEra;
    public UI2DSprite nextEra;
    public Sprite[] eraIcon;


    public float eraStatus = 0;
    
    public GameObject shadowP;
    public GameObject shadowE;

    private int FindEra()
    {
        // The level is counted within the current replay, and requiredLevel bounds are multiplied
        // by 11. With requiredLevel {5, 10}, level 60 falls in [55, 110) and gives era 1; a level
        // below 55 or past the last bound gives 0.
        var level = currentLevel - 14300 * (replays - 1);
        for (var i = 1; i < requiredLevel.Length; i++)
            if (level >= requiredLevel[i - 1]*11 && level < requiredLevel[i] *11)
                return i;
        return 0;
    }

    public int LapsPerEra()
    {
        // Era 0 spans 55 levels; each later era spans the gap between its bounds times 11.
        var returnValue = 11 * 5;
        if (eraNum > 0)
            returnValue = (requiredLevel[eraNum] - requiredLevel[eraNum - 1]) * 11;

        return returnValue;
    }

    private void Awake()
    {
        Instance = this;
        isSpecial = false;
        currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
        currentLevelHallow = PlayerPrefs.GetInt("currentLevelHallow", 0);
        // Level 20000 gives 2 replays and a level of 5700 within the replay.
        replays = 1 + currentLevel / 14300;
        eraNum = FindEra();


        if ( eraNum > 0 )
        {
            // The fraction through the era: with requiredLevel {5, 10}, level 80 in era 1 gives
            // (80 - 55) % 55 / 55 ≈ 0.45.
            eraStatus = (float)((currentLevel - 14300 * (replays - 1) - requiredLevel[eraNum - 1]*11) % LapsPerEra()) / LapsPerEra();
        }
        else
        {
            eraStatus = (float)((currentLevel) % LapsPerEra()) / LapsPerEra();
        }

        if (eraNum > eraIcon.Length - 1)
        {
            eraNum -= eraIcon.Length;
        }

        ApplyEra(eraNum);
    }


    private void Start()
    {
        if (GameController.Instance.isHallow)
            ColorHallow();

        if (CardManager.Instance)
            CardManager.Instance.UnlockByIndex(0);
    }

    private void Save()
    {
        PlayerPrefs.SetInt("currentLevel", currentLevel);
        PlayerPrefs.SetInt("currentLevelHallow", currentLevelHallow);
    }

    public void NextLevel()
    {
        // The tiny extra term stops float rounding from leaving the sum just under 1 after
        // LapsPerEra steps, so CheckEra still advances.
        eraStatus += 1.0f / LapsPerEra() + 1.0e-7f;
        currentLevel++;
        Save();
    }
    
    public void NextHallowLevel()
    {
        currentLevelHallow++;
        if(currentLevelHallow >= 55)
            DisableBonusLevel();
        Save();
    }

    public void ColorHallow()
    {
        layer1.sprite2D = specialLevel1[0];
        layer2.mainTexture = specialLevel2[0];
        layer3.mainTexture = specialLevel3[0];
        layer4.mainTexture = specialLevel4[0];
        layer5.sprite2D = specialLevel5[0];
        
        snow.SetActive(false);
        sun.SetActive(false);
        moon.SetActive(true);
        
        currentEra.sprite2D = specialIcon[0];
        // The next-era slot shows the era the game returns to after Hallow.
        nextEra.sprite2D = eraIcon[eraNum];
        
        if(CardManager.Instance)
            CardManager.Instance.UnlockByIndex(100);
    }

    /// <summary>
    /// Resets and saves the Hallow counter, switches the UI and GameController into the mode, then
    /// rebuilds the cars.
    /// </summary>
    public void ApplyBonusLevel()
    {
        isSpecial = true;
        ColorHallow();
        currentLevelHallow = 0;
        Save();
        UIController.Instance.SetBackFromHallow(true);
        GameController.Instance.SetHallow(true);
        GameController.Instance.finish.GetComponent<MoveFinish>().ChangeCars();
        GameController.Instance.finish.GetComponent<MoveFinish>().ResetAll();
    }

    public void DisableBonusLevel()
    {
        isSpecial = false;
        ApplyEra(eraNum);
        UIController.Instance.SetBackFromHallow(false);
        GameController.Instance.SetHallow(false);
        GameController.Instance.finish.GetComponent<MoveFinish>().ChangeCars();
        GameController.Instance.finish.GetComponent<MoveFinish>().ResetAll();
    }
    
    private void ApplyEra(int val)
    {
        layer1.sprite2D = spritesFor1[val];
        layer2.mainTexture = spritesFor2[val];
        layer3.mainTexture = spritesFor3[val];
        layer4.mainTexture = spritesFor4[val];
        layer5.sprite2D = spritesFor5[val];
        // Era 1 shows snow, era 19 swaps the sun for the moon, and eras up to 17 show car shadows.
        if (val == 1)
            snow.SetActive(true);
        else
            snow.SetActive(false);

        

            
        if (val == 19)
        {
            sun.SetActive(false);
            moon.SetActive(true);
        }
        else
        {
            sun.SetActive(true);
            moon.SetActive(false);
        }

        currentEra.sprite2D = eraIcon[val];
        // On the last era the next-era icon keeps its old sprite.
        if (val < eraIcon.Length - 1)
            nextEra.sprite2D = eraIcon[val+1];

        if ( val <= 17)
        {
            shadowE.SetActive(true);
            shadowP.SetActive(true);
        }
        else
        {
            shadowE.SetActive(false);
            shadowP.SetActive(false);
        }

        if(CardManager.Instance)
            CardManager.Instance.UnlockByIndex(eraNum*5);
    }

    public void CheatEra(int val)
    {
        if (val > 0)
            NextEra();
        else
            PreviousEra();
        // Puts the level at the start of the chosen era, so the level and the era match.
        currentLevel = 0;
        if (eraNum > 0)
            currentLevel = requiredLevel[eraNum - 1] * 11;
    }

    public void PreviousEra()
    {
        if (eraNum > 0)
        {
            neweraPopup.SetActive(true);
            eraNum--;
            ApplyEra(eraNum);
            eraStatus = 0;
        }
    }

    public void NextEra()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["NewEra"]);

        neweraPopup.SetActive(true);

        eraNum++;

        // After the last era the game starts again from era 0.
        if (eraNum > eraIcon.Length - 1)
        {
            eraNum = 0;
        }

        ApplyEra(eraNum);
        eraStatus = 0;

        AchieveManager.Instance.AddLevel(AchieveManager.Type.ErasOpened, 1);
        UIController.Instance.ActivateNew(1, true);
    }

    public void CheckEra()
    {
        // NextEra sets eraStatus back to 0, so this fires once per era.
        if(eraStatus >= 1)
            NextEra();

        if (GameController.Instance.isHallow)
        {
            UIController.Instance.UpdateHallowStatus( currentLevelHallow);
        }
        else
        {
            var olderLevel = 0;
            
            if (eraNum > 0)
                olderLevel = requiredLevel[eraNum - 1];
            
            UIController.Instance.UpdateEraStatus
                (currentLevel - 14300 * (replays - 1), 
                    requiredLevel[eraNum], 
                    olderLevel);
        }
        
    }

    private void Update()
    {
        CheckEra();
    }
}
