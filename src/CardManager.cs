/*
 * Builds the card collection grid and tracks unlocked cards with PlayerPrefs keys "Card" plus
 * index + 1, so index 0 is "Card1". Awake makes one card per icon, shows the unlocked ones and
 * counts them. The Unlock methods set a card's flag only once, count it and show the new-content
 * marker. The car code writes currentEnemy, which names the card UnlockCurrent opens.
 */
using System.Collections.Generic;
using UnityEngine;
public class CardManager : MonoBehaviour
{
    public static CardManager Instance;
    [SerializeField] private GameObject cardPrefab;
    private List<GameObject> cards;

    [SerializeField] private Sprite[] cardsIcon;
    [SerializeField] private Sprite emptyIcon;

    [SerializeField] private Transform table;
    [SerializeField] private UIScrollView scrollView;

    public int currentEnemy;
    public int cardsUnlocked;

    public GameObject cardInfo;
    public UI2DSprite cardInfoSprite;

    public void OpenCardInfo(int index)
    {
        cardInfo.SetActive(true);
        // Locked cards show the empty icon.
        if (PlayerPrefs.GetInt("Card" + (index + 1), 0) > 0)
        {
            cardInfoSprite.sprite2D = cardsIcon[index];
        }
        else
        {
            cardInfoSprite.sprite2D = emptyIcon;
        }
    }

    public void UnlockByIndex(int index)
    {
        if (PlayerPrefs.GetInt("Card" + (index + 1), 0) == 0)
        {
            // The count goes up before UnlockCard, so the statistic and achievement it sends
            // include this card.
            cardsUnlocked++;
            UnlockCard(index);
            UIController.Instance.ActivateNew(4, true);
        }
    }   
    
    public void UnlockCurrent()
    {
        if (PlayerPrefs.GetInt("Card" + (currentEnemy + 1), 0) == 0)
        {
            cardsUnlocked++;
            UnlockCard(currentEnemy);
            UIController.Instance.ActivateNew(4, true);
        }
    }

    public void UnlockCard(int index)
    {
        cards[index].GetComponent<UI2DSprite>().sprite2D = cardsIcon[index];
        
        PlayerPrefs.SetInt("Card"+ (index+1), 1);
        
        // Also called from Awake, when these managers may not exist yet, hence the null checks.
        if(StatisticsManager.Instance)
            StatisticsManager.Instance.SetStat(StatisticsManager.Type.totalCards, cardsUnlocked);
        if(AchieveManager.Instance)
            AchieveManager.Instance.SetLevel(AchieveManager.Type.TotalCards, cardsUnlocked);
    }
    void Awake ()
    {
        Instance = this;
        cards = new List<GameObject>();
		
	    currentEnemy = 0;
	    cardsUnlocked = 0;
		
        int index = 0;
        foreach(var cardSprite in cardsIcon)
        {
            GameObject cardObject = Instantiate(cardPrefab, table);
            cardObject.GetComponent<UIDragScrollView>().scrollView = scrollView;
            cardObject.GetComponent<Card>().cardIndex = index;
            cards.Add(cardObject);
            
            // Cards already unlocked are counted and shown, without the new marker.
            if (PlayerPrefs.GetInt("Card" + (index + 1), 0) > 0)
            {
                cardsUnlocked++;
                UnlockCard(index);
            }

            index++;
        }
        
        table.gameObject.GetComponent<UITable>().Reposition();
    }

    void Start () {
        // Sent again here, since the managers may have been missing when Awake ran.
        StatisticsManager.Instance.SetStat(StatisticsManager.Type.totalCards, cardsUnlocked);
        AchieveManager.Instance.SetLevel(AchieveManager.Type.TotalCards, cardsUnlocked);
    }
}
