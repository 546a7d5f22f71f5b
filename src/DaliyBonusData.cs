/*
 * Tracks the daily bonus streak. The day of year and the streak index of the last collection are
 * stored in PlayerPrefs and read once by the lazily created singleton, and the reward amounts come
 * from remote config. The current index compares the connection time's day of year with the stored
 * day. CollectDailyBonus saves the new index and day, so later calls report index 0 and refuse
 * collection until the day changes.
 */
using UnityEngine;
using System;
public class DaliyBonusData
{
    private static DaliyBonusData instance;

    /// <summary>
    /// Init replaces these defaults with remote config values, which fall back to the same numbers.
    /// </summary>
    private float baseCredits = 1000;
    private float dayAddCredits = 1000;
    private float baseLuckyPoints = 500;
    private float dayAddLuckyPoints = 0;
    private int lastCollectBonusDay;
    private int lastCollectBonusIndex;
    public const int MaxCollectIndex = 7;
    /// <summary>
    /// Both setters write through to PlayerPrefs, so every change is saved at once.
    /// </summary>
    public int LastCollectBonusDay
    {
        get
        {
            return lastCollectBonusDay;
        }
        set
        {
            lastCollectBonusDay = value;
            PlayerPrefs.SetInt("DaliyBonusData_LastCollectBonusDay", lastCollectBonusDay);
        }
    }
    public int LastCollectBonusIndex
    {
        get
        {
            return lastCollectBonusIndex;
        }
        set
        {
            lastCollectBonusIndex = value;
            PlayerPrefs.SetInt("DailyBonusData_LastCollectBonusIndex", lastCollectBonusIndex);
        }
    }

    public static DaliyBonusData GetInstance()
    {
        if (instance == null)
        {
            instance = new DaliyBonusData();
            instance.lastCollectBonusDay = PlayerPrefs.GetInt("DaliyBonusData_LastCollectBonusDay", 0);
            instance.lastCollectBonusIndex = PlayerPrefs.GetInt("DailyBonusData_LastCollectBonusIndex", 0);
            instance.Init();

        }
        return instance;


    }

    void Init()
    {
        baseCredits = UnityRomoteConfig.Instance.GetFloat("dailyBonusBaseCreidts", 1000);
        dayAddCredits = UnityRomoteConfig.Instance.GetFloat("dailyBonusDayAddCredits", 1000);
        baseLuckyPoints = UnityRomoteConfig.Instance.GetFloat("dailyBonusBaseLuckyPoints", 500);
        dayAddLuckyPoints = UnityRomoteConfig.Instance.GetFloat("dailyBonusDayAddLuckyPoints", 0);
    }
    public int GetCurBonusIndex()
    {
        // With nothing stored, the day is 0, so the difference is at least 1 and the index starts
        // at 1.
        int index = 1;
        DateTime curT = ConnectInternet.instance.connectTime;

        // Examples with stored day 100 and index 7: day 101 gives 8, which wraps to 1; day 103
        // resets to 1; day 100 gives 0. A negative difference keeps the initial 1.
        int dayDiff = curT.DayOfYear - DaliyBonusData.GetInstance().LastCollectBonusDay;
        if (dayDiff == 0)
        {
            index = 0;
        }
        else if (dayDiff == 1)
        {
            index = DaliyBonusData.GetInstance().LastCollectBonusIndex + 1;
            if (index > MaxCollectIndex)
            {
                index = 1;
            }

        }
        else if (dayDiff > 1)
        {
            index = 1;
        }
        return index;
    }

    public bool CanCollectBonus()
    {
        DateTime curT = ConnectInternet.instance.connectTime;

        // Collection is refused only when the stored day equals today's day of year. Any other
        // value, including a fresh 0, allows it.
        if (DaliyBonusData.GetInstance().LastCollectBonusDay == curT.DayOfYear)
        {
            return false;
        }
        return true;
    }

    public float GetCurRewardValue()
    {
        float bonus = 0;
        int index = GetCurBonusIndex();
        bonus = GetBonusValueWithDayIndex(index);
        return bonus;
    }

    public float GetCurRewardLuckyPoints()
    {
        float luckyPoints = 0;
        int index = GetCurBonusIndex();
        luckyPoints = GetLuckyPointsWithDayIndex(index);

        return luckyPoints;
    }

    public float CollectDailyBonus()
    {
        float bonus = 0;

        int index = GetCurBonusIndex();
        DateTime curT = ConnectInternet.instance.connectTime;
        bonus = GetBonusValueWithDayIndex(index);
        DaliyBonusData.GetInstance().LastCollectBonusIndex = index;
        DaliyBonusData.GetInstance().LastCollectBonusDay = curT.DayOfYear;
        return bonus;
    }

    public float GetBonusValueWithDayIndex(int index)
    {
        // The reward grows linearly with the day index: day 1 gives baseCredits and each later day
        // adds dayAddCredits. With the defaults that is 1000, 2000 and so on up to 7000 on day 7.
        return baseCredits + (index - 1) * dayAddCredits; ;
    }

    public float GetLuckyPointsWithDayIndex(int index)
    {
        return baseLuckyPoints + (index - 1) * dayAddLuckyPoints; ;
    }




}
