/*
 * Lazily created singleton holding the player's lucky star count and lucky points. Both are loaded
 * from PlayerPrefs on first access and written back whenever their property is set. WinLuckyStar
 * adds stars and converts them into points scaled by the current bet.
 */
using UnityEngine;

public class LuckyStarData
{
    private static LuckyStarData _instance;
    public static LuckyStarData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LuckyStarData();
                // Init runs only here, so the first Instance access loads the saved values.
                _instance.Init();
            }

            return _instance;
        }
    }

    int luckyStarNum;
    public int LuckyStarNum
    {
        get
        {
            return luckyStarNum;
        }

        set
        {
            luckyStarNum = value;
            PlayerPrefs.SetInt("LuckyStarData_LuckyStarNum", luckyStarNum);
        }
    }

    float luckyPoint;
    public float LuckyPoint
    {
        get
        {
            return luckyPoint;
        }

        set
        {
            luckyPoint = value;
            PlayerPrefs.SetFloat("LuckyStarData_LuckyPoint", luckyPoint);
        }
    }

    float luckyStarPerBet = 1;

    void Init()
    {
        // The fields are set directly, so loading does not write back to PlayerPrefs.
        luckyStarNum = PlayerPrefs.GetInt("LuckyStarData_LuckyStarNum", 0);
        luckyPoint = PlayerPrefs.GetFloat("LuckyStarData_LuckyPoint", 0);
    }

    void GetConfig()
    {
        luckyStarPerBet = UnityRomoteConfig.Instance.GetFloat("luckyStarPerBet", 10000);
    }

    public static float GetLuckyPointWithNum(int starNum)
    {
        // Example: 5 stars at a bet of 2,000 give 5 * 2000 / 10000 = 1 point.
        return starNum * GameData.gameData.CurBet/10000f;
    }

    public static void WinLuckyStar(int starNum)
    {
        Instance.LuckyStarNum += starNum;
        // Each += goes through the setter, so both totals are saved immediately.
        Instance.LuckyPoint += GetLuckyPointWithNum(starNum);
    }
}
