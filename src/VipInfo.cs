/*
 * Holds one VIP level's data: title, experience needed to level up, and multipliers, defaulting to
 * 1, for experience, purchases and bonuses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VipInfo
{
    public int level;
    public string vipTitle = string.Empty;
    public float expBet = 1;
    public float coinsPurchaseBet = 1;
    public int levelUpNeedExp;
    public float hourBonusBet = 1;
    public float levelUpBonusBet = 1;
    public float dailyBonusBet = 1;
    public int maxBetIdAdd;
    public float freeBreakPiggyBank;
}
