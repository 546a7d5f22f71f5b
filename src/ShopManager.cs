/*
 * Runs a shop purchase end to end. BuyProducts logs an analytics event and hands the product key
 * to UnityIAPManager. On success it grants VIP experience, credits and lucky points, then shows
 * the result form; on store failure it shows the failure form. When the store is not initialized
 * or the product is unavailable, neither callback runs and no form appears.
 */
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

    public static void BuyProducts(AProduct product)
    {
        string key = product.key;
        string EventName = "ToBuy32";
        var eventValues = new Dictionary<string, object>();
        eventValues.Add("productID", key);
        eventValues.Add("TotalCredits", GameData.gameData.TotalCredits);
        // BuyTime is the local day of the month and the hour joined by an underscore, for example
        // 5_14 for 14:00 on the fifth.
        eventValues.Add("BuyTime", DateTime.Now.Day + "_"+ DateTime.Now.Hour);
        Analytics.CustomEvent(EventName, eventValues);
        UnityIAPManager.BuyProducts(key, (arge) => {
            VipData.Instance.AddVipExp(product.vipPoints);
            // Credits scale with the current VIP level's coinsPurchaseBet, so 120000 credits at a
            // multiplier of 1.5 grant 180000.
            GameData.GetCredits(product.credits * VipData.Instance.GetCurVipInfo().coinsPurchaseBet);
            LuckyStarData.Instance.LuckyPoint += product.luckyPoint;
            BuyResult(true, product);
            Debug.Log("购买成功==>" + arge + "==>" + product.key + product.credits);
            if (LevelUIButtons.instance)
            {
                LevelUIButtons.instance.PlayTotalCreditsAnm(1f);
            }
        }, () => {
            BuyResult(false, product);
        });
    }

    public static void BuyResult(bool isSuccess, AProduct product)
    {
        // Loads a fresh result form under the shared UI root on every call.
        var res = LoadPrefab.LoadUI<BuyResultForm>("BuyResultForm", UIComForms.instance.transform);
        res.ShowFormText(isSuccess, product);
    }

    public static void BuyResult(bool isSuccess, float value)
    {
        var res = LoadPrefab.LoadUI<BuyResultForm>("BuyResultForm", UIComForms.instance.transform);
        res.ShowFormText(isSuccess, value);
    }
}
