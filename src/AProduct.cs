/*
 * Parses a "price,credits,luckyPoint" config string into a product, using the invariant culture so
 * a period is always the decimal mark. With fewer than three fields every number stays zero, and a
 * malformed field makes float.Parse throw.
 */
using System.Globalization;
using UnityEngine;
public class AProduct
{
    public string key = string.Empty;
    public float price;
    public float credits;
    public float luckyPoint;
    public int vipPoints;

    public AProduct(string itemkey, string defconfig)
    {
        key = itemkey;
        string[] data = defconfig.Split(',');
        if (data.Length >= 3)
        {
            price = float.Parse(data[0], CultureInfo.InvariantCulture);
            credits = float.Parse(data[1], CultureInfo.InvariantCulture);
            luckyPoint = float.Parse(data[2], CultureInfo.InvariantCulture);
            // The integer cast truncates, so "1.99,120000,4000" gives 400 VIP points and a lucky
            // value of 15 gives 1.
            vipPoints = (int)(luckyPoint / 10f);
        }
        Debug.Log("生成产品:" + itemkey + "   price=" + price + "   credits=" + credits + "   luckypoint=" + luckyPoint);
    }
}
