/*
 * Asset describing in-app purchase products: a version string, an API key and two product lists.
 * Each entry pairs a product enum and store ID with a name, a price and amounts of credits,
 * diamonds and VIP points.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "_只读配置文件/内购商品配置文件")]
public class IAPData : ScriptableObject {
    public string version = "0.0.0";

    public string apiKey = string.Empty;

    public List<AIapInfo> iapInfos = new List<AIapInfo>();

    public List<AIapInfo> saleIapInfos = new List<AIapInfo>();
}

[System.Serializable]
public class AIapInfo {
    public IAPProducts productIndex;
    public string productID = string.Empty;
    public string productName = string.Empty;
    public float price = 0;
    public float credits = 0;
    public float diamonds = 0;
    public float vipPoint = 0;
}
