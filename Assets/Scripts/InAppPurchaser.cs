using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener that keeps one pending purchase. The iapObject and callback from the latest
/// BuyConsumable call are handed to onProcessPurchaseCallback on every ProcessPurchase.
/// </summary>
public class InAppPurchaser : IStoreListener
{
    /// <summary>
    /// These references are static and shared by all instances. Only the instance that ran
    /// UnityPurchasing.Initialize receives the store callbacks, and the product lists of later
    /// instances are ignored.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    InAppPurchaseObject iapObject;
    Action callback;

    public delegate void onProcessPurchaseCallbackDelegate(PurchaseEventArgs args, InAppPurchaseObject iapObject, Action callback);
    public delegate void onPurchaseFailedCallbackDelegate(Product product, PurchaseFailureReason failureReason);
    public delegate void onBuyProductFailCallbackDelegate(string message);

    public onProcessPurchaseCallbackDelegate onProcessPurchaseCallback;
    public onPurchaseFailedCallbackDelegate onPurchaseFailedCallback;
    public onBuyProductFailCallbackDelegate onBuyProductFailCallback;

    public InAppPurchaser(List<InAppPurchaseObject> productList)
    {
        Init(productList);
    }

    public void Init(List<InAppPurchaseObject> productList)
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // If initialization failed, m_StoreController is still null, so calling Init again
            // retries with the given list.
            InitializePurchasing(productList);
        }
    }

    public void InitializePurchasing(List<InAppPurchaseObject> productList)
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Build the product definitions from the given list
        HashSet<ProductDefinition> products = AddProductIAP(productList);

        // Add the products to the builder.
        var output = new System.Collections.ObjectModel.ReadOnlyCollection<ProductDefinition>(products.ToList());
        builder.AddProducts(output);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// productList must not be null. Each entry is registered as a consumable, with its storeId
    /// used as both the generic and the store-specific id.
    /// </summary>
    private HashSet<ProductDefinition> AddProductIAP(List<InAppPurchaseObject> productList)
    {
        HashSet<ProductDefinition> products = new HashSet<ProductDefinition>();

        foreach (InAppPurchaseObject product in productList)
        {
            // Every IAP is registered as a consumable IAP
            products.Add(new ProductDefinition(product.storeId, product.storeId, ProductType.Consumable));
        }

        return products;
    }

    // constant
    // Consumable IAPs are products that users can buy multiple times. For example, coins or extra lives in a game.
    static string kProductIDConsumable = "consumable";
    // Non-Consumable IAPs are products users can only buy once. For example, disable ads item.
    static string kProductIDNonConsumable = "nonconsumable";
    // Subscriptions are products that are available for purchase for a limited time. For example, additional content.
    static string kProductIDSubscription = "subscription";

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only one purchase should be in flight, because these fields are overwritten on each call and
    /// read back in ProcessPurchase.
    /// </summary>
    public void BuyConsumable(InAppPurchaseObject iapObject, Action callback)
    {
        this.iapObject = iapObject;
        this.callback = callback;
        // Buy the consumable product using its storeId.
        BuyProductID(this.iapObject.storeId);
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
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        Debug.Log("BuyProductID " + productId);
        // onBuyProductFailCallback must be set before buying, since every failure path here
        // invokes it instead of throwing.
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // Reaching here only means the purchase has started. The outcome arrives later
                    // in ProcessPurchase or OnPurchaseFailed.
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    onBuyProductFailCallback.Invoke("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                onBuyProductFailCallback.Invoke("BuyProductID FAIL. Not initialized.");
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            onBuyProductFailCallback.Invoke("BuyProductID: FAIL. Exception during purchase. " + e);
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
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
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells Unity IAP the transaction is finished, so it is not delivered
    /// again. The reward must therefore be granted inside onProcessPurchaseCallback, which must be
    /// set.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        onProcessPurchaseCallback(args, iapObject, callback);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // onPurchaseFailedCallback must be assigned, because it is invoked without a null check.
        onPurchaseFailedCallback(product, failureReason);
    }
}
