/*
 * A player profile record that SFireBaseAuth serializes with JsonUtility and stores in the
 * database under users/<uid>. Only its public fields reach the JSON, and when stored JSON is
 * applied with FromJsonOverwrite, fields missing from that JSON keep these defaults.
 */
using UnityEngine;

public class FSUserData
{
    public string userName;
    public string email;
    /// <summary>
    /// Holds a Windows file time in UTC, as written by DateTime.ToFileTimeUtc, which counts
    /// 100-nanosecond ticks since 1601; lastLoginLocalTime uses the same form.
    /// </summary>
    public long registerLocalTime = 0;
    public long lastLoginLocalTime = 0;
    public int userLogoId;
    public float curCoins = 0;
    public float curDiamonds = 0;
    public int curLevel = 0;
    public float curExp = 0;
    public float totalCostCoins = 0;
    public float totalWinCoins = 0;
    public float totalCostDiamonds = 0;
    public float totalWinDiamonds = 0;
    public float totalUseDiamonds = 0;
    public float totalGetCoins = 0;
    public float totalGetDiamonds = 0;
    public int vipLevel = 0;
    public float vipExp = 0;
    public float maxWinCoins = 0;
    public float maxWinCoinBet = 0;
    public int maxWinDiamonds = 0;
    public float maxWInDiamondBet = 0;
    public int spinTimes = 0;
    public int superWinTimes = 0;
    public int megaWinTimes = 0;
    public int bigWinTimes = 0;
    public float totalPurchaseDollor = 0;
    public int totalPurchaseTimes = 0;
    public float totalPurchaseCoins = 0;
    public int totalPurchaseDiamonds = 0;
    public int totalWatchAdsTimes = 0;
    public int isCreateEmailData = 0;
    public string lvPlayTimes = string.Empty;
}
