using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Analytics;
public class ShopManager
{
    private static ShopManager _instance;

    public static ShopManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ShopManager();
            }
            return _instance;
        }
    }

    public static void BuyProducts(AProduct productId)
    {
        string key = productId.key;
        string EventName = "ToBuy32";
        var eventValues = new Dictionary<string, object>();
        eventValues.Add("productID", key);
        eventValues.Add("TotalCredits", GameData.gameData.TotalCredits);
        eventValues.Add("BuyTime", DateTime.Now.Day + "_"+ DateTime.Now.Hour);
        Analytics.CustomEvent(EventName, eventValues);
        UnityIAPManager.BuyProducts(key, (arge) => {
            VipData.Instance.AddVipExp(productId.vipPoints);
            GameData.GetCredits(productId.credits * VipData.Instance.GetCurVipInfo().coinsPurchaseBet);
            LuckyStarData.Instance.LuckyPoint += productId.luckyPoint;
            BuyResult(true, productId);
            Debug.Log("购买成功==>" + arge + "==>" + productId.key + productId.credits);
            if (LevelUIButtons.instance)
            {
                LevelUIButtons.instance.PlayTotalCreditsAnm(1f);
            }
        }, () => {
            BuyResult(false, productId);
        });
    }

    public static void BuyResult(bool isSuccess, AProduct id)
    {
        var res = LoadPrefab.LoadUI<BuyResultForm>("BuyResultForm", UIComForms.instance.transform);
        res.ShowFormText(isSuccess, id);
    }

    public static void BuyResult(bool isSuccess, float value)
    {
        var res = LoadPrefab.LoadUI<BuyResultForm>("BuyResultForm", UIComForms.instance.transform);
        res.ShowFormText(isSuccess, value);
    }
}
