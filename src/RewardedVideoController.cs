/*
 * Runs the rewarded-video rewards and unlocks: a shop currency saved in PlayerPrefs, LockItem
 * lists with per-position reward multipliers and shop prices, and dialogs for simple locks, shop
 * locks and rewards. Awake sets the singleton, hooks its sound and dialog handlers to the AdMob
 * video events, assigns multipliers, initializes the lock items and loads the currency. One
 * current LockItem and one current TimeBasedItem are attached to the video-shown event until
 * cleared, so the next successful video unlocks or rewards them. Each bought shop item raises the
 * video reward.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of lock items; its position in the outer list sets the tens digit of each item's index.
/// </summary>
[System.Serializable]
public class ListOfList
{
    public List<ListItem> listItems = new List<ListItem>();
}

[System.Serializable]
public class ListItem
{
    public LockItem lockItem;
    public float multiplier;
    public int price;
    public bool useMultiplier = true;
}

public class RewardedVideoController : MonoBehaviour {

    public static RewardedVideoController Instance;

    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart = false;
    public bool debug;

    [Header("LockItem Settings")]
    public bool noLockItems = false;
    public List<ListOfList> lockItems = new List<ListOfList>(); // A list with all lockitems
    /// <summary>
    /// Read by list position in InitListItems, by itemIndex minus one for the label in SetLockItem,
    /// and directly by itemIndex in AddCurrency.
    /// </summary>
    public float[] itemsRewardMultiplier = new float[] {1.0f, 1.25f, 1.25f, 2.0f, 3.0f, 4.0f, 5.0f}; // A list with rewards multipliers
    public LockItem currentLockItem;

    [Header("Shop Settings")]
    public bool autogenerateShopPrices = false;
    /// <summary>
    /// Recomputed as the starting amount plus a bonus for each bought shop item.
    /// </summary>
    public int videoRewardAmount = 2000;
    public bool useCustomCurrency;
    public int currency = 0;
    public bool dontUseMultipliers = false;
    public UILabel multiplierLabel;

    [Header("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    [Header("Shop Lock UI")]
    public GameObject shopLockUI;
    public UILabel currencyLabel;
    public GameObject shopLockDialogUI;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    [Header("Reward Settings")]
    public GameObject rewardDialogUI;
    public UILabel rewardAmountLabel;

    [Header("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;

    /// <summary>
    /// The inspector value of videoRewardAmount, captured in Awake and used as the base for prices
    /// and reward increases.
    /// </summary>
    int startVideoRewardAmount = 0;
    /// <summary>
    /// Overwritten in Awake with a quarter of the video reward.
    /// </summary>
    public int freeRewardAmount = 500;
    TypeOfReward currentRewardType;
    /// <summary>
    /// The inspector currency, granted once when custom currency is used and nothing has been saved
    /// yet.
    /// </summary>
    int startCurrency = 0;
    AudioSource aSource;
    /// <summary>
    /// Shop-type items collected by InitLockItems and counted for the video reward increase.
    /// </summary>
    List<LockItem> shopItems = new List<LockItem>();

    public delegate void RVLoadedEvent();
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;

    public void FreeReward()
    {
        AddCurrency(freeRewardAmount);
    }

    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }

    void OnDisable()
    {
        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }

    /// <summary>
    /// Order matters here: the reward amounts are set before InitLockItems uses them for prices,
    /// and InitListItems assigns multipliers before the prices read them.
    /// </summary>
    void Awake()
    {
        Instance = this;

        // If Rewarded Video Ad is succeeded play a 'success' sound
        AdMob.OnRewardedVideoShown += PlaySuccess;

        // Close dialogs
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;

        // If Rewarded Video Ad is NOT succeeded play a 'deny' sound
        AdMob.OnRewardedVideoNotShown += PlayDeny;

        // Close dialogs
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        startVideoRewardAmount = videoRewardAmount;
        // Integer division, e.g. 2000 gives 500.
        freeRewardAmount = videoRewardAmount / 4;
        UpdateRewardLabel();

        // This may deactivate the object, but the rest of Awake still runs.
        CheckForVideoAds();

        // Initiate audio
        InitAudioSource();

        InitListItems();

        InitLockItems();

        startCurrency = currency;
        currency = PlayerPrefs.GetInt("shopcurrency", 0);
        // AddCurrency saves the debug grant, so the starting-currency grant below finds the key
        // and is skipped on that run.
        if (debug && currency == 0)
        {
            AddCurrency(100000);
        }
        if ((useCustomCurrency == true) && (!PlayerPrefs.HasKey("shopcurrency")))
        {
            AddCurrency(startCurrency);
        }

        UpdateCurrencyUI();

        // Show/Hide multiplier label
        if (dontUseMultipliers == true && multiplierLabel)
        {
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if(OnRewardedVideoControllerLoad != null)
        {
            OnRewardedVideoControllerLoad();
        }
    }

    void CheckForVideoAds()
    {
        // Hide the RV Controller if we don't use video ads
        if (AdMob.Instance != null)
        {
            if (AdMob.Instance.useRewardBasedVideo == false)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Assigns each item the multiplier at its position in its own list, e.g. a three-item list
    /// gets 1.0, 1.25 and 1.25. Items beyond the array length log an error and keep their existing
    /// multiplier.
    /// </summary>
    void InitListItems()
    {
        // Init a list of list
        for (int i = 0; i < lockItems.Count; i++)
        {
            int j = 0;
            foreach (var item in lockItems[i].listItems)
            {
                // Determine whether reward multiplier is used
                item.useMultiplier = !dontUseMultipliers;

                if(j < itemsRewardMultiplier.Length)
                {
                    item.multiplier = itemsRewardMultiplier[j];
                    j++;
                }
                else
                {
                    Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                }
            }
        }
    }

    void InitLockItems()
    {
        if (noLockItems == false)
        {
            if (lockItems.Count == 0)
            {
                Debug.LogError("Lock items array is empty!");
            }
            else
            {
                // Init items throughout the whole ist of list
                for (int i = 0; i < lockItems.Count; i++)
                {
                    // Init lock item in a simple way, init lock item at a shop, both shop and simple way
                    int indexShop = 1;
                    // Both counters start at 1, or at 2 when the list is shorter than the
                    // multiplier array. indexAll advances for every item; indexShop advances only
                    // for shop items.
                    int indexAll = 1;

                    // If item list does not contain 'itemsRewardMultiplier.Length' items, extend index by 1
                    if (lockItems[i].listItems.Count < itemsRewardMultiplier.Length)
                    {
                        indexShop++;
                        indexAll++;
                    }

                    foreach (ListItem item in lockItems[i].listItems)
                    {
                        LockItem lockItem = item.lockItem;

                        // For example, list 1 with three items starts at 2, giving indexes 12, 13
                        // and 14, while a full list 0 gives 1 to 7.
                        lockItem.itemIndex = i*10 + indexAll;
                        
                        // Initialize Lock Item
                        lockItem.InitLockItem();

                        // Init LockItem in the shop
                        if (lockItem.typeLock == TypeOfLock.Shop)
                        {
                            // If we need to generate prices automatically
                            if (autogenerateShopPrices == true)
                            {
                                // For now only linear scale

                                // Get lock item's multiplier
                                float multiplier = 1.0f;
                                if (item.useMultiplier == true)
                                {
                                    multiplier = item.multiplier;
                                }
  
                                // With a starting reward of 2000 and a free reward of 500, shop
                                // index 1 with multiplier 1.0 costs 0 + 1000 * 1 = 1000, and shop
                                // index 2 with multiplier 1.25 costs 500 + 1000 * 2.5 = 3000.
                                item.price = lockItem.price = freeRewardAmount * (indexShop - 1) + (int)((startVideoRewardAmount/2) * (indexShop*multiplier));
                            }

                            // Add item to the shop list
                            shopItems.Add(lockItem);

                            indexShop++;
                        }

                        indexAll++;
                    }
                }
            }

            // Runs after all items have read their saved state, so bought shop items count toward
            // the reward.
            CheckForVideoRewardIncrease();
        }
    }

    void InitAudioSource()
    {
        aSource = gameObject.AddComponent<AudioSource>();
        aSource.spatialBlend = 0;
    }

    // This method is called from LockItem class
    public void SetLockItem(LockItem item)
    {
        // When a global-lock item is already current, this call only clears it and leaves no item
        // current. Otherwise the given item becomes current: a Simple item gets Unlock attached to
        // the next shown video, and a Shop item fills the price labels.
        if (currentLockItem != null && currentLockItem.useGlobalLock == true)
        {
            ClearLockItem();
        }
        else
        {
            currentLockItem = item;

            // Init our video ad listener and multiplier label with show lock dialog
            if (currentLockItem.typeLock == TypeOfLock.Simple)
            {
                AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
            }
            else if (currentLockItem.typeLock == TypeOfLock.Shop)
            {
                currentLockItemPriceLabel.text = currentLockItem.price.ToString();
                buyPriceLabel.text = "-" + currentLockItem.price.ToString();
            }

            // Item one has NO multiplier
            if (dontUseMultipliers == false && item.itemIndex != 1 && multiplierLabel && (item.itemIndex - 1) > 0 && (item.itemIndex - 1) < itemsRewardMultiplier.Length)
            {
                // Shown only for indexes 2 up to the array length, using the index minus one, e.g.
                // index 3 shows 1.25.
                multiplierLabel.text = itemsRewardMultiplier[item.itemIndex - 1].ToString();
                multiplierLabel.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Detaching Unlock here keeps a later video from unlocking an item that is no longer current.
    /// </summary>
    public void ClearLockItem()
    {
        // Deinit our video ad lock item listener
        if (currentLockItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = null;
        }
    }

    /// <summary>
    /// The item's OnVideoShown stays attached to the video event until ClearTimeBasedItem removes
    /// it.
    /// </summary>
    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;

        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }

    void ClearTimeBasedItem()
    {
        if(currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }

    /// <summary>
    /// Without an AdMob instance, only a log line is written and no video event is raised.
    /// </summary>
    public void ShowVideoBanner()
    {
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowVideoBanner();
        }
        else
        {
            Debug.Log("Video Show");
        }
    }

    // Check if we need to increase video reward amount
    void CheckForVideoRewardIncrease()
    {
        int value = 0;
        int decimalPosition = 100;

        // The rounding step is 100, or 10 when the base reward is below 100.
        if (startVideoRewardAmount < decimalPosition)
        {
            decimalPosition = decimalPosition / 10;
        }

        // Bought items count
        foreach(LockItem item in shopItems)
        {
            if(item.available == true)
            {
                // Adds a quarter of the base reward, rounded down to the step, for each bought
                // shop item. For example, a base of 2000 with two bought gives 2000 + 500 + 500 =
                // 3000, and a base of 90 adds 20 each.
                value += ((startVideoRewardAmount/4) / decimalPosition) * decimalPosition;
            }
        }

        videoRewardAmount = startVideoRewardAmount + value;
        UpdateRewardLabel();
    }

    /// <summary>
    /// A value of -1 means show the current video reward amount; any other value is shown as given.
    /// </summary>
    void UpdateRewardLabel(int value = -1)
    {
        if(value == -1)
        {
            rewardAmountLabel.text = "+" + videoRewardAmount;
        }
        else
        {
            rewardAmountLabel.text = "+" + value;
        }
    }

    public void UpdateLockUI(TypeOfLock typeLock, bool available)
    {
        if(typeLock == TypeOfLock.Simple)
        {
            // The lock overlay is hidden once the item is available.
            simpleLockUI.SetActive(!available);
        }
        else if(typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(!available);
        }
    }

    /// <summary>
    /// Hides the overlay for the given type whatever the item's state, and hides the multiplier
    /// label with it.
    /// </summary>
    public void CloseLockUI(TypeOfLock typeLock)
    {
        // Close the lock ui
        if (typeLock == TypeOfLock.Simple)
        {
            simpleLockUI.SetActive(false);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(false);
        }

        if(multiplierLabel)
        {
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    /// <summary>
    /// Also hooked to both video events, so it runs after every video; only local-lock items are
    /// cleared here.
    /// </summary>
    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);

        if(currentLockItem != null && currentLockItem.useGlobalLock == false)
        {
            ClearLockItem();
        }
    }

    /// <summary>
    /// Detaches any time-based item first, so the unlock video does not also grant its reward.
    /// </summary>
    public void SimpleLockDialogYes()
    {
        // Open video ad
        ClearTimeBasedItem();

        ShowVideoBanner();
    }

    public void ShowShopLockDialog()
    {
        shopLockDialogUI.SetActive(true);
    }

    public void CloseShopLockDialog()
    {
        shopLockDialogUI.SetActive(false);
    }

    public void ShopLockDialogYes()
    {
        // The price is checked here and again inside Buy, which does the deduction. On success the
        // dialog closes, the label refreshes and the video reward is recomputed for the new bought
        // count.
        if (CanBuy(currentLockItem.price))
        {
            CloseShopLockDialog();

            currentLockItem.Buy();

            UpdateCurrencyUI();

            CheckForVideoRewardIncrease();

            PlaySound(successSound);
        }
        else
        {
            PlaySound(denySound);
        }
    }

    /// <summary>
    /// Set by SetTimeBasedItem. The Free path of RewardDialogYes calls it directly, so it must be
    /// set before that path runs.
    /// </summary>
    TimeBasedItem currentTimeBasedItem;
    public void ShowRewardDialog(TypeOfReward rewardType)
    {
        currentRewardType = rewardType;

        if (rewardType == TypeOfReward.Free)
        {
            UpdateRewardLabel(freeRewardAmount);
        }
        else if (rewardType == TypeOfReward.Video)
        {
            UpdateRewardLabel(videoRewardAmount);
        }

        rewardDialogUI.SetActive(true);
    }

    /// <summary>
    /// Hooked to both video events, so the time-based item is detached after every video, whether
    /// it was shown or not.
    /// </summary>
    public void CloseRewardDialog()
    {
        ClearTimeBasedItem();

        rewardDialogUI.SetActive(false);
    }

    /// <summary>
    /// The lock item is detached so its Unlock listener is not fired by this reward's video. It is
    /// restored, with that listener, only on the Free path, so after a Video reward no lock item is
    /// current.
    /// </summary>
    public void RewardDialogYes()
    {
        LockItem l = currentLockItem;
        ClearLockItem();

        if(currentRewardType == TypeOfReward.Video)
        {
            ShowVideoBanner();
        }
        else if(currentRewardType == TypeOfReward.Free)
        {
            // The free reward needs no video, so the item's handler is called directly.
            currentTimeBasedItem.OnVideoShown();
            
            CloseRewardDialog();
            PlaySuccess();

            // Restore current lock item, and the Unlock listener that ClearLockItem removed
            currentLockItem = l;
            if (l != null && l.typeLock == TypeOfLock.Simple)
            {
                AdMob.OnRewardedVideoShown += l.Unlock;
            }
        }
    }

    public void PlaySound(AudioClip clip)
    {
        aSource.PlayOneShot(clip);
    }

    private void PlayDeny()
    {
        PlaySound(denySound);
    }

    private void PlaySuccess()
    {
        PlaySound(successSound);
    }


    /// <summary>
    /// The multiplier applies only when multipliers are enabled and the index is below the array
    /// length. For example, a value of 1000 at index 3 adds and returns 2000, while without an
    /// index the value is added and returned unchanged. Fractions are cut off, so 3 at 1.25 gives
    /// 3.
    /// </summary>
    public int AddCurrency(int value, int itemIndex = -1)
    {
        // Multiplier shold be applied?
        float multiplier = 1.0f;
        if (dontUseMultipliers == false && itemIndex != -1)
        {
            if(itemIndex < itemsRewardMultiplier.Length)
                multiplier = itemsRewardMultiplier[itemIndex];
        }

    
        currency += (int)(value*multiplier);

        
        SaveCurrency();

        UpdateCurrencyUI();


        // Return int reward value
        if (itemIndex != -1)
        {
            return (int)(value * multiplier);
        }
        else
        {
            return value;
        }
    }

    public float GetItemRewardMultiplierByIndex(int itemIndex)
    {
        return itemsRewardMultiplier[itemIndex];
    }

    /// <summary>
    /// An exact balance counts, e.g. a currency of 1000 can buy a price of 1000.
    /// </summary>
    public bool CanBuy(int price)
    {
        if((currency - price) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UpdateCurrencyUI()
    {
        currencyLabel.text = currency.ToString();
    }

    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("shopcurrency", currency);
    }

    static string result = string.Empty;
    static int secs, mins, hours;
    static float microsecs;
    /// <summary>
    /// Above one hour it formats hours and minutes, e.g. 3725 gives "1h:02m". Otherwise it formats
    /// minutes and seconds, e.g. 125.7 gives "2m:05s" and exactly 3600 gives "60m:00s".
    /// </summary>
    public static string SecondsToTime(float seconds)
    {
        // Get microseconds
        microsecs = seconds - (int)seconds;

        // Hours and minutes or menutes and seconds
        if (seconds > 3600.0f)
        {
            hours = ((int)seconds / 3600);
            mins = ((int)seconds / 60) - (hours * 60);

            result = string.Format("{0:0}h:{1:00}m", hours, mins);
        }
        else
        {
            secs = (int)(seconds % 60);
            mins = (int)(seconds / 60);

            result = string.Format("{0:0}m:{1:00}s", mins, secs);
        }

        return result;
    }
}
