/*
 * Owns the in-app product catalog and the Unity IAP store connection. The first Instance access
 * builds the catalog in GetConfig, registers every key as a consumable and starts asynchronous
 * store initialization; OnInitialized later stores the controller that BuyProducts needs.
 * BuyProducts keeps one pair of result callbacks on the instance, and the store answers through
 * ProcessPurchase or OnPurchaseFailed, which invoke those callbacks and log analytics events. A
 * purchase started before initialization completes only logs and calls neither callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UnityIAPManager : IStoreListener
{
    private static UnityIAPManager _instance;
    private const string googlePublicKey = "GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// Static and set only by OnInitialized; IsInitialized treats the store as ready only when both
    /// references are non-null.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private List<string> allProdutcsKey = new List<string>();
    public Dictionary<string, AProduct> allProductDic = new Dictionary<string, AProduct>();

    public List<string> shopProductKeys = new List<string>();
    public List<string> onsaleKeys = new List<string>();

    /// <summary>
    /// Hold the callbacks of the most recent BuyProducts call, so a second call made before the
    /// store answers replaces the first caller's callbacks.
    /// </summary>
    private UnityAction<AProduct> onPurchaseSuccess;
    private UnityAction onPurchaseFailed;

    public static UnityIAPManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnityIAPManager();
                // GetConfig must run before Init, because initialization registers the keys that
                // GetConfig collects.
                _instance.GetConfig();
                _instance.Init();
            }
            return _instance;
        }
    }

    private void GetConfig()
    {
        // Clearing first keeps a repeated call from throwing on duplicate dictionary keys.
        allProdutcsKey.Clear();
        allProductDic.Clear();
        shopProductKeys.Clear();
        onsaleKeys.Clear();
        //商店数据初始化
        //标准充值功能
        allProductDic.Add("dollor1p99", new AProduct("dollor1p99", "1.99,120000,4000"));
        shopProductKeys.Add("dollor1p99");
        allProductDic.Add("dollor2p99", new AProduct("dollor2p99", "2.99,250000,6000"));
        shopProductKeys.Add("dollor2p99");
        allProductDic.Add("dollor4p99", new AProduct("dollor4p99", "4.99,1000000,10000"));
        shopProductKeys.Add("dollor4p99");
        allProductDic.Add("dollor9p99", new AProduct("dollor9p99", "9.99,3000000,20000"));
        shopProductKeys.Add("dollor9p99");
        allProductDic.Add("dollor19p99_12m", new AProduct("dollor19p99_12m", "19.99,12000000,100000"));
        shopProductKeys.Add("dollor19p99_12m");
        allProductDic.Add("dollor49p99", new AProduct("dollor49p99", "49.99,30000000,300000"));
        shopProductKeys.Add("dollor49p99");

        //活动
        allProductDic.Add("sale0p99", new AProduct("sale0p99", "0.99,500000,0"));
        onsaleKeys.Add("sale0p99");
        allProductDic.Add("onsale0p99test", new AProduct("onsale0p99test", "0.99,10000000,0"));
        onsaleKeys.Add("onsale0p99test");
        allProductDic.Add("onsale0p991000k", new AProduct("onsale0p991000k", "0.99,1000000,0"));
        onsaleKeys.Add("onsale0p991000k");
        allProductDic.Add("sale1p99", new AProduct("sale1p99", "1.99,1500000,0"));
        onsaleKeys.Add("sale1p99");
        allProductDic.Add("onsale4p99test", new AProduct("onsale4p99test", "4.99,10000000,0"));
        onsaleKeys.Add("onsale4p99test");

        // piggybank is in neither shop list but, like every dictionary entry, it is still
        // registered with the store and can be bought.
        allProductDic.Add("piggybank", new AProduct("piggybank", "1.99,120000,0"));
        // Deriving the key list from the dictionary means store registration and ProcessPurchase
        // matching cover exactly the catalog entries.
        foreach (var item in allProductDic)
        {
            allProdutcsKey.Add(item.Key);
        }

    }

    private void Init()
    {
        // Uses _instance rather than this; it is only called from the Instance getter after
        // _instance is assigned, so both refer to the same object.
        _instance.InitializePurchasing();
    }

    public static void BuyProducts(string productID, UnityAction<AProduct> successAction, UnityAction failedAction)
    {
        // The callbacks are stored before the checks below, so if the purchase does not start they
        // stay set but this call never invokes them.
        Instance.onPurchaseSuccess = successAction;
        Instance.onPurchaseFailed = failedAction;
        if (Instance.IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productID);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("产品同步: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
                // This event is sent once the purchase flow has started, before its outcome is
                // known; success and failure send their own events later.
                string EventName = "Buying32";
                var eventValues = new Dictionary<string, object>();
                eventValues.Add("productID", product.definition.id);
                eventValues.Add("TotalCostCredits", GameData.gameData.TotalCostCredits);
                Analytics.CustomEvent(EventName, eventValues);
            }
            else
            {
                Debug.Log("购买失败: 未找到此商品,或此商品不可用 ");
            }
        }
        else
        {
            Debug.Log("购买失败. 未初始化.");
        }
    }

    public void InitializePurchasing()
    {
        // Skips a second initialization once the store controller exists.
        if (IsInitialized())
        {
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(googlePublicKey);

        for (int i = 0; i < allProdutcsKey.Count; i++)
        {
            // Every product is registered as Consumable, so each one can be bought repeatedly.
            builder.AddProduct(allProdutcsKey[i], ProductType.Consumable);
        }

        // Completes asynchronously, and the result arrives through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);

    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("初始化成功");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Only logs, so the controller stays null and every later BuyProducts call reports that the
    /// store is not initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("初始化失败，失败原因:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // 购买成功，根据不同的ID，触发不同响应!
        for (int i = 0; i < allProdutcsKey.Count; i++)
        {
            // Keys come from dictionary entries and are unique, so at most one entry matches; an
            // id outside the catalog invokes no callback but still returns Complete.
            if (String.Equals(args.purchasedProduct.definition.id, allProdutcsKey[i], StringComparison.Ordinal))
            {
                onPurchaseSuccess(allProductDic[allProdutcsKey[i]]);
                string EventName = "BuySuccess32";
                var eventValues = new Dictionary<string, object>();
                eventValues.Add("productID", allProdutcsKey[i]);
                eventValues.Add("TotalCredits", GameData.gameData.TotalCredits);
                eventValues.Add("BuyTime", DateTime.Now.Day + "_" + DateTime.Now.Hour);
                Analytics.CustomEvent(EventName, eventValues);
            }
        }


        // Returning Complete tells Unity IAP the purchase is finished, so the same transaction is
        // not passed to ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Records the failure for analytics, then calls the stored failure callback when one is set.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        string EventName = "BuyFailed32";
        var eventValues = new Dictionary<string, object>();
        eventValues.Add("productID", product.definition.id);
        eventValues.Add("FailReason", failureReason);
        eventValues.Add("BuyTime", DateTime.Now.Day + "_" + DateTime.Now.Hour);
        Analytics.CustomEvent(EventName, eventValues);
        Debug.Log(string.Format("购买失败2: '{0}', 失败原因: {1}", product.definition.storeSpecificId, failureReason));
        //购买失败
        if (onPurchaseFailed != null)
        {
            onPurchaseFailed();
        }
    }

}
