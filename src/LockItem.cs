/*
 * Represents an unlockable item whose unlocked state is stored in PlayerPrefs under "lockitem_"
 * plus its index. With the global lock, it registers itself as RewardedVideoController's current
 * item and lets the controller's shared overlay show its state; otherwise it toggles its own local
 * overlay. It is unlocked either by a rewarded video, through the controller subscribing Unlock,
 * or by Buy spending shop currency. Unlocking raises the static OnLockItemUnlock event.
 */
using UnityEngine;

public class LockItem : MonoBehaviour {
    
    public TypeOfLock typeLock;
    public bool lockOnStart;
    public bool available;
    public int itemIndex;
    public GameObject localLockUI;
    public RewardedVideoController RVC;

    [HideInInspector]
    public bool isInitialized = false;

    public bool useGlobalLock = true;

    public int price = 100;

    public delegate void LockItemUnlock();
    public static event LockItemUnlock OnLockItemUnlock;

    void OnEnable()
    {
        InitLockItem();

        // Re-init the lock item after a rewarded video ad
        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown += InitLockItem;
        }
    }

    void OnDisable()
    {
        RVC.CloseLockUI(typeLock);
        RVC.ClearLockItem();

        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown -= InitLockItem;
        }
    }

    /// <summary>
    /// The first call only reads the saved flag and marks the item initialized. Later calls
    /// register global-lock items with the controller and apply Lock or Unlock. When lockOnStart is
    /// set and the item is already available, neither branch runs.
    /// </summary>
    public void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1 ? true : false;
        if (isInitialized)
        {
            if (useGlobalLock)
            {
                RVC.SetLockItem(this);
            }

            if (lockOnStart == true && available == false)
            {
                Lock();
            }
            else if (lockOnStart == false)
            {
                Unlock();
            }
        }
        else
        {
            isInitialized = true;
        }
    }

    private void UpdateLockUI(bool available)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
            {
                RVC.UpdateLockUI(typeLock, available);
            }
        }
        else if (localLockUI != null)
        {
            localLockUI.SetActive(!available);
        }
        else
        {
            Debug.LogWarning("Item's local LockUI not found!");
        }
    }

    public void ShowLockDialog()
    {
        // Show the lock dialog
        if (RVC != null)
        {
            RVC.SetLockItem(this);

            if (typeLock == TypeOfLock.Simple)
            {
                RVC.ShowSimpleLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }
    }

    public void Unlock()
    {
        available = true;

        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);

        UpdateLockUI(available);

        // Detaches itself from the video event so one video unlocks it only once.
        AdMob.OnRewardedVideoShown -= Unlock;

        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock();
        }
    }

    public void Lock()
    {
        available = false;

        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);

        UpdateLockUI(available);
    }

    public virtual void Buy()
    {
        // Try to buy lock item
        if (RVC.CanBuy(price))
        {
            // No item index is passed, so the price is deducted without a multiplier and the new
            // total is saved.
            RVC.AddCurrency(-price);
            Unlock();
        }
    }
}
