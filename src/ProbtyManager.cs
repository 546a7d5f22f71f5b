/*
 * Steers payouts toward a target return ratio. On first access it reads per-band target rates from
 * remote config and expands them into a per-level table. Each ProbtyCTL call compares
 * TotalWinCredits divided by TotalCostCredits with the current level's target, then adjusts the
 * odds one way if the player is at or below target and the other way otherwise. An IWinProbtyCTL
 * component on the level controller takes the adjustment if present. Otherwise the default
 * routines rescale CardData's normal-card probabilities through the saved CurWinRateBet and shift
 * the FreeSpin and Wild counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProbtyManager {

    static ProbtyManager _instance;
    public static ProbtyManager Instance {
        get {
            if (_instance == null) {
                _instance = new ProbtyManager();
                // GetConfig must run before Init, which expands the list that GetConfig fills.
                _instance.GetConfig();
                _instance.Init();
            }
            return _instance;
        }
    }

    float curTargetRollor = 1f;//当前目标
    public float CurTargetRollor {
        get {
            return curTargetRollor;
        }
    }

    float curTrueRollor = 1f;//当前真实概率
    public float CurTrueRollor {
        get {
            return curTrueRollor;
        }
    }

    /// <summary>
    /// Shared multiplier, saved across sessions, that the default routines scale and copy into each
    /// normal card's probability.
    /// </summary>
    float curWinRateBet = 1f;
    public float CurWinRateBet {
        get {
            return curWinRateBet;
        }
        set {
            curWinRateBet = value;
            PlayerPrefs.SetFloat("ProbtyManager_CurWinRateBet", curWinRateBet);
        }
    }



    public int countStep = 100;
    /// <summary>
    /// Target ratio for each level, indexed directly by CurLevel.
    /// </summary>
    List<float> targetRate = new List<float>();
    List<float> backRateConfig = new List<float>();

    void GetConfig() {
        // Default per-band target rates, which remote config can override. Every element must
        // parse as a float with a dot for decimals, whatever the device locale.
        var backRateConfigStr = "2,0.95,0.905,0.905,0.91,0.91,0.91,0.91,0.91,0.91,0.91,0.91,0.91";
        var str = UnityRomoteConfig.Instance.GetString("gameBackRate", backRateConfigStr);
        // An empty element, such as one left by a trailing comma, makes float.Parse throw.
        var strs = str.Split(',');
        backRateConfig.Clear();
        for (int i = 0; i < strs.Length; i++) {
            backRateConfig.Add(float.Parse(strs[i], System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    private void Init() {
        curWinRateBet = PlayerPrefs.GetFloat("ProbtyManager_CurWinRateBet", 1);
        // Each config value covers ten levels. With the 13 defaults, indices 0–9 get 2, 10–19 get
        // 0.95, 20–29 get 0.905, and so on to index 129. Then 201 copies of the last value follow,
        // 331 entries in all, which covers every CurLevel up to MaxLevel.
        for (int i = 0; i < backRateConfig.Count; i++) {
            for (int k = 0; k < 10; k++) {
                targetRate.Add(backRateConfig[i]);
            }
        }
        for (int k = 0; k <= 200; k++) {
            targetRate.Add(backRateConfig[backRateConfig.Count - 1]);
        }
    }

    public static void ProbtyCTL() {
        Instance.countStep++;
        // With the threshold at 1, every call passes this check and resets the counter to 0.
        if (Instance.countStep >= 1) {
            Instance.countStep = 0;
            GetRateInfo();
            // The target gets up to ±0.01 of random jitter, so a ratio right at the target can go
            // either way. For example, at level 5 with 800 won and 1000 spent, 0.8 is below 2 ±
            // 0.01, so AddWinProbty runs.
            if (Instance.curTrueRollor <= Instance.targetRate[GameData.gameData.CurLevel] + UnityEngine.Random.Range(-0.01f, 0.01f)) {
                AddWinProbty();
            } else {
                SubWinProbty();
            }
        }
    }

    private static void GetRateInfo() {
        Instance.curTargetRollor = 0.85f;
        // Float division; with the defaults of 1 on a fresh save, the ratio starts at 1.
        Instance.curTrueRollor = GameData.gameData.TotalWinCredits / GameData.gameData.TotalCostCredits;
        // Once winnings pass 10^10, both totals are halved together, which keeps their ratio while
        // bounding their size. The ratio for this call is taken before halving.
        if (GameData.gameData.TotalWinCredits > 10000000000f) {
            GameData.gameData.TotalWinCredits = GameData.gameData.TotalWinCredits / 2;
            GameData.gameData.TotalCostCredits = GameData.gameData.TotalCostCredits / 2;
        }
        Debug.Log("cost__" + GameData.gameData.TotalCostCredits + "    total__" + GameData.gameData.TotalWinCredits + "  rate__" + Instance.curTrueRollor);
    }

    public static void SetProbty() {
    }

    private static void AddWinProbty() {
        // A level controller can supply its own IWinProbtyCTL; only without one do the default
        // routines below run.
        if (LevelCTL.instance.GetComponent<NProbty.IWinProbtyCTL>() == null) {
            UniAddWinProbty();
        } else {
            LevelCTL.instance.GetComponent<NProbty.IWinProbtyCTL>().AddWinProbty();
        }
    }

    private static void SubWinProbty() {
        if (LevelCTL.instance.GetComponent<NProbty.IWinProbtyCTL>() == null) {
            UniSubWInProbty();
        } else {
            LevelCTL.instance.GetComponent<NProbty.IWinProbtyCTL>().SubWinProbty();
        }
    }

    private static void SetHighWinProbty() {
        if (LevelCTL.instance.GetComponent<NProbty.ISetWinProbty>() == null) {
            UniSetHighWinProbty();
        } else {
            LevelCTL.instance.GetComponent<NProbty.ISetWinProbty>().SetHighWinProbty();
        }
    }

    private static void SetLowWinProbty() {
        if (LevelCTL.instance.GetComponent<NProbty.ISetWinProbty>() == null) {
            UniSetLowWinProbty();
        } else {
            LevelCTL.instance.GetComponent<NProbty.ISetWinProbty>().SetLowWinProbty();
        }
    }

    #region 默认实现方案,所有游戏添加赢概率
    /// <summary>
    /// 默认实现方案
    /// </summary>
    public static void UniAddWinProbty() {

        //成为赢家的几率
        foreach (var item in CardData.instance.allNormalProb) {
            // The multiplier shrinks by 10% per normal card, not once per call, and never below
            // 0.6. For example, from 1.0 with four cards the cards get 0.9, 0.81, 0.729 and
            // 0.6561, and the saved value ends at 0.6561. Each step writes PlayerPrefs through the
            // setter.
            Instance.CurWinRateBet *= 0.9f;
            Instance.CurWinRateBet = Mathf.Max(Instance.CurWinRateBet, 0.6f);
            item.cardChooseProbty = Instance.CurWinRateBet;
        }
        CardData.instance.allNormalProb[0].cardChooseProbty = 1; //必须首次 必赢
       
        bool isHaveFreeSpin = CardData.instance.allCardProbInfo.ContainsKey(ACardProb.CardType.FreeSpin);
        if (isHaveFreeSpin) {
            // The FreeSpin and Wild counts rise by one per call, capped at 10, and only for card
            // types present in CardData's table.
            CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum += 1;
            CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum =
               Mathf.Min(10, CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum);
        }
        
        bool isHaveWild = CardData.instance.allCardProbInfo.ContainsKey(ACardProb.CardType.Wild);
        if (isHaveWild) {
            CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum += 1;
            CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum =
               Mathf.Min(10, CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum);
        }

    }

    /// <summary>
    /// 默认实现方案
    /// </summary>
    public static void UniSubWInProbty() {
        foreach (var item in CardData.instance.allNormalProb) {
            // The multiplier grows 5% per normal card, capped at 1 when the balance exceeds 50000
            // credits and at 0.9 otherwise. For example, 0.88 becomes 0.924, which is held at 0.9
            // when the balance is 20000.
            Instance.CurWinRateBet *= 1.05f;
            if (GameData.gameData.TotalCredits > 50000) {
                Instance.CurWinRateBet = Mathf.Min(Instance.CurWinRateBet, 1);
            } else {
                Instance.CurWinRateBet = Mathf.Min(Instance.CurWinRateBet, 0.9f);
            }

            item.cardChooseProbty = Instance.CurWinRateBet;
        }
        CardData.instance.allNormalProb[0].cardChooseProbty = 1; //必须首次 必赢

        //set Other prob
        bool isHaveFreeSpin = CardData.instance.allCardProbInfo.ContainsKey(ACardProb.CardType.FreeSpin);
        if (isHaveFreeSpin) {
            // Counts fall by one per call with a floor of 3, the counterpart of the cap of 10 in
            // UniAddWinProbty.
            CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum -= 1;
            CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum =
               Mathf.Max(3, CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseNum);
        }
        //set Other prob
        bool isHaveWild = CardData.instance.allCardProbInfo.ContainsKey(ACardProb.CardType.Wild);
        if (isHaveWild) {
            CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum -= 1;
            CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum =
               Mathf.Max(3, CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum);
        }

    }

    public static void UniSetHighWinProbty() {

    }

    public static void UniSetLowWinProbty() {

    }
    #endregion
}
