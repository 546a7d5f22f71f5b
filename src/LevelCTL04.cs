/*
 * Runs a collect-to-bonus meter for one slot level. Each progress-point card in a spin adds one to
 * the progress and bet × 1 to a bonus pool, and plays its fly-to-bar effect. Both values are saved
 * to PlayerPrefs on every change. When progress reaches maxBonusProgress, the meter resets and a
 * mini game loads with the pool as its starting value; otherwise the shared win animation runs.
 * The win-probability hooks change how many progress-point symbols can be chosen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelCTL04 : MonoBehaviour, NLevelCTL.IPlaySpinWinAnm, NProbty.IWinProbtyCTL
{
    LevelCTL levelCtl;
    Level04MiniGame miniGame;

    public Level04MiniGame bonusForm;

    public GameObject progressBarImg;
    public GameObject progressAnm;
    public float maxBonusProgress = 10;


    [SerializeField]
    float curBonusProgrss;
    public float CurBonusProgress
    {
        get { return curBonusProgrss; }
        set
        {
            curBonusProgrss = value;
            PlayerPrefs.SetFloat("LevelCTL04_CurBonusProgress", curBonusProgrss);
            // The bar shows only above half the maximum. With the default maximum of 10, progress
            // 6 shows it and progress 5 hides it.
            progressBarImg.SetActive(value > maxBonusProgress * 0.5f);
        }
    }



    public float minBetToBonus = 10;
    [SerializeField]
    float curBonusPoint;
    public float CurBonusPoint
    {
        get { return curBonusPoint; }
        set
        {
            curBonusPoint = value;
            PlayerPrefs.SetFloat("LevelCTL04_CurBonusPoint", curBonusPoint);

        }
    }


    // Use this for initialization
    void Start()
    {
        // Setting the values through the properties writes them straight back to PlayerPrefs.
        CurBonusPoint = PlayerPrefs.GetFloat("LevelCTL04_CurBonusPoint", GameData.GetCurMaxBet() * 40);
        CurBonusProgress = PlayerPrefs.GetFloat("LevelCTL04_CurBonusProgress", 80);
        levelCtl = LevelCTL.instance;
        //将所有卡牌绑定Card04
        InitCards();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitCards()
    {
        foreach (ACard aCard in Cards.instance.allCards)
        {
            aCard.gameObject.AddComponent<Card04>();
        }
    }

    /// <summary>
    /// 添加积分 
    /// </summary>
    /// <param name="points"></param>
    public void AddBonusProgress(int points)
    {
        CurBonusProgress += points;
        // Example: a bet of 100 and 3 points add 300 to the pool.
        CurBonusPoint += GameData.gameData.CurBet * points;
    }

    public void ProgressFull()
    {
        CurBonusProgress = 0;
        miniGame = MiniGameManeger.LoadLevelMiniGame<Level04MiniGame>(levelCtl.sceneIndex);
        // The pool is passed to the mini game before it is cleared, so it scales that game's
        // prizes.
        miniGame.startPlayValue = CurBonusPoint;
        miniGame.Init();
        CurBonusPoint = 0;
        MiniGameManeger.ShowMask(0.9f);
    }

    public void PlaySpinWinAnm()
    {
        float delayTime = 0;
        var cards = Cards.GetCardNumInGame(ACardProb.CardType.ProgressPoint);
        if (cards.Count > 0)
        {
            AddBonusProgress(cards.Count);
            // The delay applies only when cards scored. ProgressFull waits 1.5 s either way.
            delayTime = 1.5f;

            cards.ForEach((card) =>
            {
                card.NormalWinAnm();
                card.GetComponent<Card04>().PlayCardBonus();
            });
        }
        if (CurBonusProgress < maxBonusProgress)
        {
            Invoke("PlaySpinWinAnm2", delayTime);
        }
        else
        {
            Invoke("ProgressFull", 1.5f);
        }

    }

    public void PlaySpinWinAnm2()
    {
        levelCtl.UniPlaySpinWinAnm();
    }


    public void AddWinProbty()
    {
        // cardChooseNum stays between 3 and 20: raises stop at 20 and cuts stop at 3.
        if (CardData.instance.allCardProbInfo[ACardProb.CardType.ProgressPoint].cardChooseNum < 20)
            CardData.instance.allCardProbInfo[ACardProb.CardType.ProgressPoint].cardChooseNum++;

        ProbtyManager.UniAddWinProbty();
    }

    public void SubWinProbty()
    {
        if (CardData.instance.allCardProbInfo[ACardProb.CardType.ProgressPoint].cardChooseNum > 3)
            CardData.instance.allCardProbInfo[ACardProb.CardType.ProgressPoint].cardChooseNum--;

        ProbtyManager.UniSubWInProbty();
    }
}
