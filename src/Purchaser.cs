/*
 * Wraps Unity IAP for this app. InitializePurchasing registers five product IDs, and
 * UnityPurchasing then calls back into this IStoreListener, which keeps the controller and
 * extension provider in static fields. Buy methods all go through BuyProductID, which starts a
 * purchase only once both fields are set and the product is available. Completed purchases arrive
 * in ProcessPurchase and are passed to MasterControl.OnPurchased by product ID. Price queries read
 * store metadata, so initialization has to finish first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string PRODUCT_15_HINT = "ultrasharp_buy_hints";
    public static string PRODUCT_10_SKIP = "ultrasharp_buy_skips";
    public static string PRODUCT_REMOVE_ADS = "ultrasharp_remove_ads";
    public static string PRODUCT_PREMIUM = "ultrasharp_premium";
    public static string PRODUCT_PREMIUM_ORIGINAL = "ultrasharp_premium_original";

    /// <summary>
    /// ProcessPurchase calls this reference, so it must be set before any purchase completes.
    /// </summary>
    public MasterControl masterControl;

    /// <summary>
    /// These fields are static, so once the store is initialized it stays available to every
    /// Purchaser instance, and Init does not initialize it again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    List<string> prices = new List<string>();

    public static Purchaser Instance { get; set; }

    /// <summary>
    /// The first instance to wake becomes Instance; later ones do not replace it.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Init()
    {
        // Checks only the controller. InitializePurchasing then checks both fields before building
        // a configuration.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Hints and skips are consumable and can be bought repeatedly. The remaining three
        // products are non-consumable, owned once.
        builder.AddProduct(PRODUCT_15_HINT, ProductType.Consumable);
        builder.AddProduct(PRODUCT_10_SKIP, ProductType.Consumable);
        builder.AddProduct(PRODUCT_REMOVE_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_PREMIUM, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_PREMIUM_ORIGINAL, ProductType.NonConsumable);
        // Initialization is asynchronous. The result arrives later in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyHints()
    {
        BuyProductID(PRODUCT_15_HINT);
    }
    public void BuySkip()
    {
        BuyProductID(PRODUCT_10_SKIP);
    }
    public void BuyRemoveAds()
    {
        BuyProductID(PRODUCT_REMOVE_ADS);
    }
    public void BuyPremium()
    {
        BuyProductID(PRODUCT_PREMIUM);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Returns null when the ID was not registered in InitializePurchasing.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
                return;
            }
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring runs only on iOS and macOS players; other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            // fetch the Apple store-specific subsystem
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result.ToString() + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Setting both fields is what makes IsInitialized true, which BuyProductID and
        // RestorePurchases depend on.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Each matching ID is forwarded to MasterControl.OnPurchased. IDs not listed here,
        // including PRODUCT_PREMIUM_ORIGINAL, are still returned as Complete without a handler
        // call.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_15_HINT, StringComparison.Ordinal))
        {
            masterControl.OnPurchased(Purchaser.PRODUCT_15_HINT);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_10_SKIP, StringComparison.Ordinal))
        {
            masterControl.OnPurchased(Purchaser.PRODUCT_10_SKIP);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_REMOVE_ADS, StringComparison.Ordinal))
        {
            masterControl.OnPurchased(Purchaser.PRODUCT_REMOVE_ADS);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_PREMIUM, StringComparison.Ordinal))
        {
            masterControl.OnPurchased(Purchaser.PRODUCT_PREMIUM);
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Appends the localized price string of every product, in products.all order, to the instance
    /// list and returns that same list. It throws if the store is not yet initialized.
    /// </summary>
    public List<string> GetPrices()
    {
        foreach (Product product in m_StoreController.products.all)
        {
            Debug.Log(product.metadata.localizedTitle + " " + product.metadata.localizedPriceString + " " + product.metadata.localizedPrice);
            prices.Add(product.metadata.localizedPriceString);
        }

        return prices;
    }

    public decimal GetPrice(int id)
    {
        try
        {
            // id indexes products.all. An out-of-range id or an uninitialized store is caught,
            // logged, and yields 0.
            return m_StoreController.products.all[id].metadata.localizedPrice;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
            return 0;
        }
    }
}
