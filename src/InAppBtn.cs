/*
 * Connects the game to in-app billing through OpenIAB, with Google Play as the only store.
 * OnEnable and OnDisable attach and detach a handler for each billing event, and Start maps the
 * SKUs and calls OpenIAB.init. The billing-supported callback marks the component ready and
 * queries the inventory. Purchases started by PurchaseCall return through purchaseSucceededEvent,
 * which writes coins, the unlock flag or ad removal to PlayerPrefs. The inventory callback
 * restores the RemoveAds flag and consumes any coin packs still owned. Awake keeps the object
 * alive across scene loads, so its handlers stay subscribed after a purchase switches scenes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class InAppBtn : MonoBehaviour
{
    // SKUs should also be defined in the manifest.xml
    private const string SKU = "sku";
    /// <summary>
    /// Each value serves as both the game-side SKU and the Google store SKU in Start's mapSku
    /// calls, so editing a value changes what is sent to the store.
    /// </summary>
    public const string SKU_10000_COINS = "buy_10000_coins";
    public const string SKU_50000_COINS = "buy_50000_coins";
    public const string SKU_100000_COINS = "buy_100000_coins";
    public const string SKU_1000000_COINS = "buy_1000000_coins";
    public const string SKU_PREMIUM_PACK = "premium_pack";
    public const string SKU_BUY_PRO = "buy_pro";

    // Helpers
    private bool _isInitialized;
    /// <summary>
    /// Last inventory delivered by a successful query.
    /// </summary>
    private Inventory _inventory;
    /// <summary>
    /// Status text from the latest billing callback; each result and error handler overwrites it.
    /// </summary>
    private string _label = string.Empty;
    
    /// <summary>
    /// OnDisable removes the same handlers, so each enable and disable pair leaves one subscription
    /// per event.
    /// </summary>
    private void OnEnable()
    {
        // Listen to all events for illustration purposes
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

    }

    private void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// The object must survive scene changes because purchaseSucceededEvent loads ModeSelection for
    /// two of the coin packs.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Map skus for different stores
        OpenIAB.mapSku(SKU_10000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_10000_COINS);
        OpenIAB.mapSku(SKU_50000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_50000_COINS);
        OpenIAB.mapSku(SKU_100000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_100000_COINS);
        OpenIAB.mapSku(SKU_1000000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_1000000_COINS);
        OpenIAB.mapSku(SKU_PREMIUM_PACK, OpenIAB_Android.STORE_GOOGLE, SKU_PREMIUM_PACK);
        OpenIAB.mapSku(SKU_BUY_PRO, OpenIAB_Android.STORE_GOOGLE, SKU_BUY_PRO);

        // Post your key here
        // Go to Google Play Console -> Development Tools -> Services & APIs ->
        // License Key
        var publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        // Billing is restricted to the Google store: it is the only store with a key, and both the
        // preferred and the available store lists name only it.
        var options = new Options();
        
        // Note: all available in-app billing stores should be defined in AndroidManifest.xml too
        options.storeKeys = new Dictionary<string, string>
        {
			{OpenIAB_Android.STORE_GOOGLE, publicKey},
		};

        options.checkInventory = false;
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

        // The outcome arrives as billingSupportedEvent or billingNotSupportedEvent; until the
        // supported event sets _isInitialized, PurchaseCall ignores requests.
        OpenIAB.init(options);
    }

    /// <summary>
    /// Does nothing when billing has not yet been reported as supported, or has been reported as
    /// not supported.
    /// </summary>
    public void PurchaseCall(string productType)
    {
        if( _isInitialized ) {
            OpenIAB.purchaseProduct(productType, string.Empty);
        }
    }

    private void billingSupportedEvent()
    {
        _isInitialized = true;
        Debug.Log("billingSupportedEvent");
        // The inventory request names only the pro SKU.
        OpenIAB.queryInventory(new[] { SKU_BUY_PRO });
    }

    private void billingNotSupportedEvent(string error)
    {
        _isInitialized = false;
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    private void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        // A null inventory leaves _label, _inventory and every PlayerPrefs flag unchanged.
        if (inventory != null)
        {
            _label = inventory.ToString();
            _inventory = inventory;

            // status

            Purchase premiumPackState = inventory.GetPurchase(SKU_PREMIUM_PACK);
            var premiumPackPurchased = premiumPackState != null;
            Debug.Log("User " + (premiumPackPurchased ? "HAS" : "HAS NOT") + " purchased premium pack");
            // This branch writes RemoveAds 0 when the pack is missing, and the pro check below can
            // only set it to 1, so RemoveAds ends at 1 if either is owned; for example, no pack
            // but pro owned gives 0 and then 1.
            if (premiumPackPurchased)
            {
                PlayerPrefs.SetInt("RemoveAds", 1);
                PlayerPrefs.Save();

                // GameObject.Find returns null when no object named AdMob exists, and the
                // GetComponent call then throws NullReferenceException.
                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
            }
            else
            {
                PlayerPrefs.SetInt("RemoveAds", 0);
                PlayerPrefs.Save();

            }

            Purchase BuyPro = inventory.GetPurchase(SKU_BUY_PRO);
            Debug.Log("User " + (BuyPro != null ? "HAS" : "HAS NOT") + " purchased pro");
            if (BuyPro != null)
            {
                PlayerPrefs.SetInt("RemoveAds", 1);
                PlayerPrefs.Save();

                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
            }

            // No coins are granted on this path; each coin pack found in the inventory is only
            // consumed.
            Purchase item10000Coins = inventory.GetPurchase(SKU_10000_COINS);
            if (item10000Coins != null)
            {
                OpenIAB.consumeProduct(inventory.GetPurchase(SKU_10000_COINS));
            }
            Purchase item50000Coins = inventory.GetPurchase(SKU_50000_COINS);
            if (item50000Coins != null)
            {
                OpenIAB.consumeProduct(inventory.GetPurchase(SKU_50000_COINS));
            }
            Purchase item100000Coins = inventory.GetPurchase(SKU_100000_COINS);
            if (item100000Coins != null)
            {
                OpenIAB.consumeProduct(inventory.GetPurchase(SKU_100000_COINS));
            }
            Purchase item1000000Coins = inventory.GetPurchase(SKU_1000000_COINS);
            if (item1000000Coins != null)
            {
                OpenIAB.consumeProduct(inventory.GetPurchase(SKU_1000000_COINS));
            }
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        _label = error;
    }

    private void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        _label = "PURCHASED:" + purchase;

        // change state
        switch (purchase.Sku)
        {
            case SKU_10000_COINS:
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1000);
                OpenIAB.consumeProduct(purchase);
                // The scene load does not remove this object because of Awake, so the consume call
                // and later callbacks still reach it.
                Application.LoadLevel("ModeSelection");
                break;
            case SKU_50000_COINS:
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 5000);
                Application.LoadLevel("ModeSelection");
                OpenIAB.consumeProduct(purchase);
                break;
            case SKU_100000_COINS:
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 15000);
                OpenIAB.consumeProduct(purchase);
                break;
            case SKU_1000000_COINS:
                OpenIAB.consumeProduct(purchase);
                break;
            case SKU_PREMIUM_PACK:

                // The premium pack sets the ALL key here; RemoveAds for this pack is written on
                // the next successful inventory query.
                PlayerPrefs.SetInt("ALL", 1);
                PlayerPrefs.Save();

                break;
            case SKU_BUY_PRO:

                // Unlike the coin cases, this saves PlayerPrefs at once and hides the ad through
                // the AdMob object.
                PlayerPrefs.SetInt("RemoveAds", 1);
                PlayerPrefs.Save();

                GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
                break;
            default:
                Debug.LogWarning("Unknown SKU: " + purchase.Sku);
                break;
        }
    }

    /// <summary>
    /// Only the message is logged and stored; errorCode is not read.
    /// </summary>
    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
        _label = "Purchase Failed: " + errorMessage;
    }

    /// <summary>
    /// Coin packs reach this callback after the consumeProduct calls in the purchase and inventory
    /// handlers.
    /// </summary>
    void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        _label = "CONSUMED: " + purchase;
    }

    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        _label = "Consume Failed: " + error;
    }
}
