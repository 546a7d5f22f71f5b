/*
 * Singleton piggy bank: first access reads the start value, per-level increase and save rate from
 * remote config, then loads the saved balance. AddCredits adds a share of a bet, capped at a
 * level-based maximum. ResetPiggyBank returns the balance to the start value, and the balance
 * property persists every change.
 */
using UnityEngine;

/// <summary>
/// 存钱罐数据：
/// 随玩家的等级增加而增加
/// 玩家每进行一次的游戏，存钱罐增加一定的money（玩家的bet*固定系数）
/// 在大厅进行存钱，玩家可以在存钱罐内看到已经存的数额，可选择打破或关闭存钱罐界面。
/// </summary>
public class PiggyBankData
{
    private static PiggyBankData instance;

    float savedCredits;
    public float SavedCredits
    {
        get
        {
            return savedCredits;
        }

        set
        {
            savedCredits = value;
            PlayerPrefs.SetFloat("PiggyBackData_SavedCredits", savedCredits);
        }
    }

    /// <summary>
    /// 初始存钱罐值，固定值+根据玩家的等级变化的值
    /// </summary>
    float startCredits
    {
        get;set;
    }
    /// <summary>
    /// 随玩家等级增长的存储系数
    /// </summary>
    float levelAddCredits
    {
        get;set;
    }

    //玩家投注一定的额度转入存钱罐的比率
    float saveRate
    {
        get;set;
    }

    public static PiggyBankData GetInstance()
    {
        if(instance == null)
        {
            instance = new PiggyBankData();
            // GetConfig must come first, because Init uses startCredits as the default when
            // nothing is saved.
            instance.GetConfig();
            instance.Init();
        }
        return instance;
    }

    void GetConfig()
    {
        startCredits = UnityRomoteConfig.Instance.GetFloat("piggyBankStartCredits", 120000);
        levelAddCredits = UnityRomoteConfig.Instance.GetFloat("piggyBankLevelAddCredits", 10000);
        saveRate = UnityRomoteConfig.Instance.GetFloat("piggyBankSaveRate", 0.15f);
    }

    void Init()
    {
        instance.savedCredits = PlayerPrefs.GetFloat("PiggyBackData_SavedCredits", startCredits);
    }

    /// <summary>
    /// 获取最大存钱罐能存储的数量
    /// </summary>
    /// <returns></returns>
    public static float GetMaxSave()
    {
        // Reads instance directly, so GetInstance must have run first. Example with the default
        // config at level 10: 10 * 10000 + 120000 = 220000.
        var maxSave = (GameData.gameData.CurLevel * instance.levelAddCredits+instance.startCredits);

        return maxSave;
    }

    public static void AddCredits(float credits)
    {
        // Example: a balance of 100,000, a bet of 1,000 and a rate of 0.15 give 100,150; the
        // result is then capped by GetMaxSave.
        var temp = GetInstance().savedCredits + credits * instance.saveRate;

        GetInstance().SavedCredits = Mathf.Min(GetMaxSave(), temp);
    }

    public void ResetPiggyBank()
    {
        SavedCredits = startCredits;
    }

    
}
