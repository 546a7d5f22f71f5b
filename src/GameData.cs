/*
 * Holds the player's saved progress and currency in a lazily created singleton: the first access
 * to gameData builds it, and InitData loads every value from PlayerPrefs. Each setter saves its
 * value at once, and several also broadcast a Messenger event whose name is the same string as the
 * PlayerPrefs key. Grade and bet tables come from StreamingAssets JSON through two coroutines that
 * GameManager starts. Lookups index those lists by position, so they work only after loading
 * finishes. The static credit helpers keep the win and cost totals that ProbtyManager turns into a
 * payout ratio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GameData {

    static GameData _instance;
    public static GameData gameData {
        get {
            if (_instance == null) {

                _instance = new GameData();
                _instance.InitData();
            }
            return _instance;
        }
    }

    public const int Version = 27;

    //总额度
    public const string totalCreditsStr = "GameData_TotalCredits";
    float totalCredits;
    /// <summary>
    /// The Messenger event carries the old balance and then the new one, which GameDataShow uses to
    /// animate the change.
    /// </summary>
    public float TotalCredits {
        get {
            return totalCredits;
        }
        set {
            var oldValue = totalCredits;
            totalCredits = value;
            PlayerPrefs.SetFloat(totalCreditsStr, totalCredits);
            Messenger.Broadcast<float, float>(totalCreditsStr, oldValue, totalCredits);
        }
    }

    //顶线
    public const string totalDiamondsStr = "GameData_TotalDiamonds";
    float totalDiamonds;
    /// <summary>
    /// Unlike TotalCredits, changes here are saved but not broadcast.
    /// </summary>
    public float TotalDiamonds {
        get {
            return totalDiamonds;
        }
        set {
            totalDiamonds = value;
            PlayerPrefs.SetFloat(totalDiamondsStr, totalDiamonds);
        }
    }


    //当前等级
    public const string curExpStr = "GameData_CurExp";
    float curExp;
    /// <summary>
    /// At or above MaxLevel the assignment is ignored, so experience stops accumulating.
    /// </summary>
    public float CurExp {
        get {
            return curExp;
        }
        set {
            if (curLevel >= MaxLevel) {
                return;
            }
            curExp = value;
            // A level-up happens for each threshold passed. For example, with 100 needed and a new
            // value of 250, experience becomes 150 and the level rises by one, then again while
            // 150 still reaches the next threshold.
            while (curExp >= LevelUPNeedExp) {
                curExp -= LevelUPNeedExp;
                CurLevel++;
            }
            // Only the remainder left after level-ups is saved. The broadcast has no arguments, so
            // listeners must read CurExp themselves.
            PlayerPrefs.SetFloat(curExpStr, curExp);
            Messenger.Broadcast(curExpStr);
        }
    }
    /// <summary>
    /// Indexes gradeInfoList by list position, not by each entry's level field, so the JSON array
    /// must hold level n at index n, from index 0 up to index MaxLevel.
    /// </summary>
    public float LevelUPNeedExp {
        get {
            return gradeInfoList[curLevel].levelUpNeedExp;
        }
    }
    public SaveFloat totalExp = new SaveFloat("GameData_TotalExp", 0);

    public const string curLevelStr = "GameData_CurLevel";
    int curLevel = 1;
    public const int MaxLevel = 150;
    /// <summary>
    /// Values above MaxLevel are clamped to it, with no lower bound. Each assignment, including
    /// each step of the CurExp level-up loop, saves and broadcasts once.
    /// </summary>
    public int CurLevel {
        get {
            return curLevel;
        }
        set {
            curLevel = value;
            if (curLevel >= MaxLevel) {
                curLevel = MaxLevel;
            }

            PlayerPrefs.SetInt(curLevelStr, curLevel);
            Messenger.Broadcast(curLevelStr);
        }
    }


    //当前倍率

    public const string curBetStr = "GameData_CurBet";
    /// <summary>
    /// Indexes betInfoList by position CurBetID rather than by each entry's betID.
    /// </summary>
    public float CurBet {
        get {
            return betInfoList[CurBetID].betValue;
        }
    }

    //最大投注
    public int MaxBetID {
        // The highest allowed bet index is the grade's maxBetID plus the current VIP tier's
        // maxBetIdAdd. For example, a grade limit of 5 and a VIP bonus of 2 give 7.
        get {
            return gradeInfoList[curLevel].maxBetID + VipData.Instance.GetCurVipInfo().maxBetIdAdd;
        }
    }

    public const string CurBetIDStr = "GameData_CurBetID";
    int curBetID = 1;
    public int CurBetID {
        get {
            return curBetID;
        }
        set {
            curBetID = value;
            PlayerPrefs.SetInt(CurBetIDStr, curBetID);
            // Two events go out: a plain one on CurBetIDStr, and one on curBetStr carrying the new
            // bet value looked up through CurBet.
            Messenger.Broadcast(CurBetIDStr);
            Messenger.Broadcast(curBetStr, CurBet);
        }
    }

    public const string TotalGetCreditsStr = "GameData_TotalGetCredits";
    float totalGetCredits;
    public float TotalGetCredits {
        get {
            return totalGetCredits;
        }
        set {
            // A value of -1 is Unity's SleepTimeout.NeverSleep. Resetting myScreenSleepTime
            // restarts the countdown that GameManager.Update uses to set the timeout back.
            Screen.sleepTimeout = -1;
            GameManager.instance.myScreenSleepTime = GameManager.instance.screenSleepTime;
            totalGetCredits = value;
            PlayerPrefs.SetFloat(TotalGetCreditsStr, totalGetCredits);
        }
    }
    //账 赢取所有fireball
    public const string TotalWinCreditsStr = "GameData_TotalWinCredits";
    float totalWinCredits;
    public float TotalWinCredits {
        get {
            return totalWinCredits;
        }
        set {
            totalWinCredits = value;
            PlayerPrefs.SetFloat(TotalWinCreditsStr, totalWinCredits);
        }
    }
    //账 能分析到的所有花费
    public const string TotalCostCreditsStr = "GameData_TotalCostCredits";
    float totalCostCredits;
    public float TotalCostCredits {
        get {
            return totalCostCredits;
        }
        set {
            totalCostCredits = value;
            PlayerPrefs.SetFloat(TotalCostCreditsStr, totalCostCredits);
        }
    }

    //get
    public static void GetCredits(float credits) {
        // Credits granted this way raise the balance but not TotalWinCredits, so they do not move
        // the win-to-cost ratio that ProbtyManager reads.
        gameData.TotalCredits += credits;
        gameData.TotalGetCredits += credits;
    }
    //赢取
    public static void WinCredits(float credits, bool isShowNow = false) {
        // Winnings count toward the ratio's numerator. The counter animation plays only when
        // isShowNow is true and a level UI root exists.
        gameData.TotalCredits += credits;
        gameData.TotalWinCredits += credits;
        if (isShowNow && LevelUIRoot.instance) {
            LevelUIButtons.instance.PlayTotalCreditsAnm(1f);
        }
    }
    //花费
    public static void CostCredits(float credits) {
        gameData.TotalCredits -= credits;
        // Spending feeds the denominator of ProbtyManager's win-to-cost ratio.
        gameData.TotalCostCredits += credits;
        if (LevelUIRoot.instance.gameObject) {
            LevelUIButtons.instance.PlayTotalCreditsAnm(1f);
        }
    }

    List<GradeInfo> gradeInfoList = new List<GradeInfo>();
    List<BetInfo> betInfoList = new List<BetInfo>();

    public void InitData() {
        // Reads only stored values or their defaults, so a first run starts at level 1, bet index
        // 1 and 5000 credits. The grade and bet lists stay empty until the load coroutines finish.
        curBetID = PlayerPrefs.GetInt(CurBetIDStr, 1);

        curExp = PlayerPrefs.GetFloat(curExpStr, 0);
        curLevel = PlayerPrefs.GetInt(curLevelStr, 1);
        totalCredits = PlayerPrefs.GetFloat(totalCreditsStr, 5000);
        // The three running totals default to 1 rather than 0, so a fresh save gives ProbtyManager
        // a ratio of 1 / 1 = 1 instead of a division by zero.
        totalGetCredits = PlayerPrefs.GetFloat(TotalGetCreditsStr, 1);
        totalWinCredits = PlayerPrefs.GetFloat(TotalWinCreditsStr, 1);
        totalCostCredits = PlayerPrefs.GetFloat(TotalCostCreditsStr, 1);
        // The loaded level is capped at MaxLevel.
        curLevel = Mathf.Min(MaxLevel, curLevel);
        // Reading VipData.Instance makes its getter run now; the returned string is discarded.
        VipData.Instance.ToString();
    }

    public IEnumerator LoadBetInfo() {
        string path = GetFilePath("Info/BetNum");
        WWW www = new WWW(path);
        yield return www;
        // If the request returns no bytes, the list is left unchanged and no error is raised.
        if (www.isDone && www.bytes.Length > 0) {
            // Skips the first three bytes, the size of a UTF-8 byte order mark, so the file is
            // expected to begin with one.
            string json = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
            JsonData data = JsonMapper.ToObject(json);
            for (int i = 0; i < data.Count; i++) {
                BetInfo info = new BetInfo();
                info.betID = int.Parse(data[i]["betID"].ToString());
                info.betValue = float.Parse(data[i]["betValue"].ToString());
                // Entries are appended, so running the coroutine twice would duplicate the table.
                betInfoList.Add(info);
            }
        }
        yield return null;
    }

    public IEnumerator LoadLevelInfo() {
        string path = GetFilePath("Info/GradeInfo");
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone && www.bytes.Length > 0) {
            string json = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
            JsonData data = JsonMapper.ToObject(json);
            for (int i = 0; i < data.Count; i++) {
                GradeInfo info = new GradeInfo();
                info.level = int.Parse(data[i]["level"].ToString());
                info.minBetID = int.Parse(data[i]["minBetID"].ToString());
                info.maxBetID = int.Parse(data[i]["maxBetID"].ToString());
                info.levelUpNeedExp = float.Parse(data[i]["levelUpNeedExp"].ToString());
                gradeInfoList.Add(info);
            }
        }
        yield return null;
    }

    void OnGradeInfoLoaded() {

    }

    public static float GetCurMaxBet() {
        // Reads _instance directly rather than going through gameData, so it must be called only
        // after the singleton has been created.
        return _instance.betInfoList[_instance.MaxBetID].betValue;
    }



    public void AddCurExp(float exp) {
        // Experience is scaled by the VIP tier's expBet. For example, 100 with an expBet of 1.5
        // adds 150.
        CurExp += VipData.Instance.GetCurVipInfo().expBet * exp;
    }

    //配置表路径
    public static string GetFilePath(string fileName) {
        string filePath = string.Empty;
        // For example, "Info/BetNum" becomes the StreamingAssets path followed by
        // /Info/BetNum.json.
        filePath = Application.streamingAssetsPath + "/" + fileName + ".json";
        return filePath;
    }
}
