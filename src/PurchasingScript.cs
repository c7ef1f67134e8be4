using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

// Deriving the Store class.
public class PurchasingScript : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These references are static so they outlive scene reloads. A new instance finds them set in
    /// Start and skips re-initializing.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store. Except, for illustration purposes, the 
    // kProductIDSubscription - it has custom Apple and Google identifiers. We declare their store-
    // specific mapping to Unity Purchasing's AddProduct, below.
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    public static string MyProduct1 = "noads_pack";
    public static string MyProduct2 = "unlockall_pack";
    public const string CashProduct1 = "cash1_pack";
    public const string CashProduct2 = "cash2_pack";
    public const string CashProduct3 = "cash3_pack";
    public const string CashProduct4 = "cash4_pack";
    public const string CashProduct5 = "cash5_pack";
    public const string CashProduct6 = "cash6_pack";


    public const string BoatProduct1 = "boat1_pack";
    public const string BoatProduct2 = "boat2_pack";
    public const string BoatProduct3 = "boat3_pack";

    public const string SpecialOffer1 = "specialoffer1_pack";
    public const string SpecialOffer2 = "specialoffer2_pack";
    public const string SpecialOffer3 = "specialoffer3_pack";

    public Text iap;

    // Apple App Store-specific product identifier for the subscription product.
    static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    void Start()
    {
        
        
        // The callback is static, so a callback stored by an earlier instance would otherwise fire
        // on this scene's next purchase.
        iapSuccessCallback = null;

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// This field is static and holds at most one callback. A later BuyIAPBoat call replaces an
    /// earlier one. A failed purchase leaves it set until the next ProcessPurchase or Start.
    /// </summary>
    private static Action iapSuccessCallback;

    /// <summary>
    /// Initialization is asynchronous. IsInitialized stays false until OnInitialized runs, so
    /// purchases attempted before then only log "Not initialized".
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

        // Add the subscription product.
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs()
            {
                { kProductNameAppleSubscription, AppleAppStore.Name },
                { kProductNameGooglePlaySubscription, GooglePlay.Name },
            });
        // The general ID is reused as the store-specific ID on both Apple and Google, so each
        // dashboard product must use exactly this string.
        builder.AddProduct(MyProduct1, ProductType.NonConsumable, new IDs() { { MyProduct1, AppleAppStore.Name }, { MyProduct1, GooglePlay.Name } });
        builder.AddProduct(MyProduct2, ProductType.NonConsumable, new IDs() { { MyProduct2, AppleAppStore.Name }, { MyProduct2, GooglePlay.Name } });
       
        // Cash packs are consumable so they can be bought repeatedly. Each one must also appear in
        // the ProcessPurchase switch, or it grants nothing.
        builder.AddProduct(CashProduct1, ProductType.Consumable, new IDs() { { CashProduct1, AppleAppStore.Name }, { CashProduct1, GooglePlay.Name } });
        builder.AddProduct(CashProduct2, ProductType.Consumable, new IDs() { { CashProduct2, AppleAppStore.Name }, { CashProduct2, GooglePlay.Name } });
        builder.AddProduct(CashProduct3, ProductType.Consumable, new IDs() { { CashProduct3, AppleAppStore.Name }, { CashProduct3, GooglePlay.Name } });
        builder.AddProduct(CashProduct4, ProductType.Consumable, new IDs() { { CashProduct4, AppleAppStore.Name }, { CashProduct4, GooglePlay.Name } });
        builder.AddProduct(CashProduct5, ProductType.Consumable, new IDs() { { CashProduct5, AppleAppStore.Name }, { CashProduct5, GooglePlay.Name } });
        builder.AddProduct(CashProduct6, ProductType.Consumable, new IDs() { { CashProduct6, AppleAppStore.Name }, { CashProduct6, GooglePlay.Name } });

        // Boats are non-consumable, so the store can restore them. That restore reaches
        // ProcessPurchase again and re-sets the same PlayerPrefs flags.
        builder.AddProduct(BoatProduct1, ProductType.NonConsumable, new IDs() { { BoatProduct1, AppleAppStore.Name }, { BoatProduct1, GooglePlay.Name } });
        builder.AddProduct(BoatProduct2, ProductType.NonConsumable, new IDs() { { BoatProduct2, AppleAppStore.Name }, { BoatProduct2, GooglePlay.Name } });
        builder.AddProduct(BoatProduct3, ProductType.NonConsumable, new IDs() { { BoatProduct3, AppleAppStore.Name }, { BoatProduct3, GooglePlay.Name } });

        builder.AddProduct(SpecialOffer1, ProductType.NonConsumable, new IDs() { { SpecialOffer1, AppleAppStore.Name }, { SpecialOffer1, GooglePlay.Name } });
        builder.AddProduct(SpecialOffer2, ProductType.NonConsumable, new IDs() { { SpecialOffer2, AppleAppStore.Name }, { SpecialOffer2, GooglePlay.Name } });
        builder.AddProduct(SpecialOffer3, ProductType.NonConsumable, new IDs() { { SpecialOffer3, AppleAppStore.Name }, { SpecialOffer3, GooglePlay.Name } });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        if (m_StoreController != null)
        {
            foreach (var product in m_StoreController.products.all)
            {
                Debug.Log(product.metadata.localizedTitle);
                Debug.Log(product.metadata.localizedDescription);
                Debug.Log(product.metadata.localizedPriceString);
            }
        }
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized. Checking both keeps BuyProductID and
    /// RestorePurchases from using a half-set state.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only these three boat names are recognized. Any other ID does nothing and does not store the
    /// callback. The names map to BoatProduct1, 2 and 3 in that order.
    /// </summary>
    public void BuyIAPBoat(string boatID, Action iapCallback)
    {
        if (boatID == "SlimeBoat")
        {
            iapSuccessCallback = iapCallback;
            BuyBoatProduct1();
        }
        else if (boatID == "SurfBoard")
        {
            iapSuccessCallback = iapCallback;
            BuyBoatProduct2();
        }
        else if (boatID == "JetSki")
        {
            iapSuccessCallback = iapCallback;
            BuyBoatProduct3();
        }
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyMyProduct1()
    {
        BuyProductID(MyProduct1);
    }

    public void BuyMyProduct2()
    {
        BuyProductID(MyProduct2);
    }

    public void BuyCashProduct1()
    {
        BuyProductID(CashProduct1);
    }

    public void BuyCashProduct2()
    {
        BuyProductID(CashProduct2);
    }

    public void BuyCashProduct3()
    {
        BuyProductID(CashProduct3);
    }

    public void BuyCashProduct4()
    {
        BuyProductID(CashProduct4);
    }

    public void BuyCashProduct5()
    {
        BuyProductID(CashProduct5);
    }

    public void BuyCashProduct6()
    {
        BuyProductID(CashProduct6);
    }

    public void BuyBoatProduct1()
    {
        BuyProductID(BoatProduct1);
    }

    public void BuyBoatProduct2()
    {
        BuyProductID(BoatProduct2);
    }

    public void BuyBoatProduct3()
    {
        BuyProductID(BoatProduct3);
    }

    public void BuySpecialOffer1()
    {
        BuyProductID(SpecialOffer1);
    }

    public void BuySpecialOffer2()
    {
        BuyProductID(SpecialOffer2);
    }

    public void BuySpecialOffer3()
    {
        BuyProductID(SpecialOffer3);
    }

    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// The lookup uses the general identifier. WithID yields null for an ID absent from the builder
    /// configuration, which lands in the failure log.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null)
            {
                Debug.Log(product.metadata.localizedTitle);
                Debug.Log(product.metadata.localizedDescription);
                Debug.Log(product.metadata.localizedPriceString);
            }
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Ohterwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Nothing retries here. A new instance's Start calls InitializePurchasing again only while the
    /// controller is still null.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// This is called for every delivered transaction, including ones restored by the store.
    /// Returning Complete on every path tells the store the transaction is finished, so it is not
    /// redelivered. All grants must therefore be written here, synchronously, before returning.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // This stays -1 for every product outside the switch. isCashIAPProduct, not the amount,
        // decides whether the cash branch runs.
        int cashToAdd = -1;
        bool isCashIAPProduct = false;
        // Case labels need compile-time constants, which is why the cash identifiers are const.
        // Pack amounts are 50, 120, 200, 350, 750 and 2000 cash for packs 1 to 6.
        switch (args.purchasedProduct.definition.id)
        {
            case CashProduct1:
                cashToAdd = 50;
                isCashIAPProduct = true;
                break;
            case CashProduct2:
                cashToAdd = 120;
                isCashIAPProduct = true;
                break;
            case CashProduct3:
                cashToAdd = 200;
                isCashIAPProduct = true;
                break;
            case CashProduct4:
                cashToAdd = 350;
                isCashIAPProduct = true;
                break;
            case CashProduct5:
                cashToAdd = 750;
                isCashIAPProduct = true;
                break;
            case CashProduct6:
                cashToAdd = 2000;
                isCashIAPProduct = true;
                break;
        }
        if(isCashIAPProduct)
        {
            MonoBehaviour.print(cashToAdd + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            // Every paid grant sets these same two flags alongside its own reward.
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerManager.IAPCashPurchaseSuccess(cashToAdd);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct1, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SlimeBoat", 1);
            // FindObjectOfType finds nothing when no PlayerManager is loaded. The PlayerPrefs flag
            // above still records ownership in that case.
            PlayerManager PM = MonoBehaviour.FindObjectOfType<PlayerManager>();
            if(PM != null)
            {
                PM.IAPSlimeBoatPurchase();
            }
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct2, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, BoatProduct3, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("JetSki", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer1, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            // Special offer 1 unlocks and selects the SurfBoard and adds 200 cash in one purchase.
            PlayerPrefs.SetString("CurrentBoatSelection", "SurfBoard");
            PlayerManager.IAPCashPurchaseSuccess(200);
            EventManager.SpecialSlidesPurchaseSuccess("Surf Board Unlocked!\n+ 200 Cash!");
            if(SoundManager.Instance != null)
            {
                SoundManager.Instance.PlayCoinSound();
            }
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer2, StringComparison.Ordinal))
        {
            MonoBehaviour.print(cashToAdd + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            // Special offer 2 grants a flat 350 cash.
            PlayerManager.IAPCashPurchaseSuccess(350);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer3, StringComparison.Ordinal))
        {
            MonoBehaviour.print(cashToAdd + "cash product " + args.purchasedProduct.definition.id + " is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            // Special offer 3 grants a flat 750 cash.
            PlayerManager.IAPCashPurchaseSuccess(750);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
        {
            MonoBehaviour.print("my product2 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            // Unlock-all sets every tube, boat and Track1 to Track7 flag. The scene's
            // PlayerManager, when present, is then told to refresh.
            PlayerPrefs.SetInt("RedTube", 1);
            PlayerPrefs.SetInt("RedTube2", 1);
            PlayerPrefs.SetInt("YellowTube", 1);
            PlayerPrefs.SetInt("YellowTube2", 1);
            PlayerPrefs.SetInt("BlueTube", 1);
            PlayerPrefs.SetInt("BlueTube2", 1);

            PlayerPrefs.SetInt("SlimeBoat", 1);
            PlayerPrefs.SetInt("SurfBoard", 1);
            PlayerPrefs.SetInt("JetSki", 1);
            PlayerPrefs.SetInt("Track1", 1);
            PlayerPrefs.SetInt("Track2", 1);
            PlayerPrefs.SetInt("Track3", 1);
            PlayerPrefs.SetInt("Track4", 1);
            PlayerPrefs.SetInt("Track5", 1);
            PlayerPrefs.SetInt("Track6", 1);
            PlayerPrefs.SetInt("Track7", 1);

            PlayerManager PM = MonoBehaviour.FindObjectOfType<PlayerManager>();
            if(PM != null)
            {
                PM.IAPPurchaseAll();
            }

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // The pending callback runs after any processed purchase, including restored or
        // unrecognized ones, not only the boat it was stored for. It is cleared so it fires at
        // most once.
        if(iapSuccessCallback != null)
        {
            iapSuccessCallback();
            iapSuccessCallback = null;
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This logs the store-specific ID, which differs from the general ID for the subscription.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
