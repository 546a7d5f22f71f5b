/*
 * Adds a random wild bonus before each spin animation. With chance wildBonusProbty, every wild
 * card in play is marked as a win and shows the current bet as a credit popup, and the bets are
 * summed into wildWin. CheckSpinResult builds a fresh SpinResult and adds wildWin to its normal
 * win. StartPlaySpinAnm must run first, because wildWin is set there.
 */
using DG.Tweening;
using UnityEngine;

public class LevelCTL05 : MonoBehaviour, NLevelCTL.IStartPlaySpinAnm, NLevelCTL.ICheckSpinResult, NProbty.IWinProbtyCTL
{
    public GameObject pointWinAnm;

    //用于倍率增加的概率
    float wildBonusProbty = 0.1f;
    float wildWin = 0.1f;
    // Use this for initialization
    void Start()
    {

        foreach (ACard aCard in Cards.instance.allCards)
        {
            aCard.gameObject.AddComponent<Card05>();
        }
    }



    void SetPointWin()
    {
        // wildWin is reset every spin, so a miss leaves no bonus. Example: a bet of 50 and three
        // wilds give wildWin 150.
        wildWin = 0;
        if (wildBonusProbty > Random.value)
            Cards.instance.allCardsInGame.ForEach((card) =>
            {
                if (card.cardType == ACardProb.CardType.Wild)
                {
                    wildWin += GameData.gameData.CurBet;
                    card.GetComponent<Card05>().SetCreditsPointAnm(pointWinAnm, GameData.gameData.CurBet);
                    card.IsWin = true;
                }
            });
    }

    public void CheckSpinResult()
    {

        LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.CheckSpinResult);
        // Replacing the SpinResult discards whatever the previous spin left in it.
        LevelCTL.instance.spinResult = new SpinResult();
        LevelCTL.instance.spinResult.CheckResult();
        LevelCTL.instance.spinResult.CountWinCredits();

        LevelCTL.instance.spinResult.normalWinCredits += wildWin;
        LevelCTL.instance.roundResult.SetRoundData(LevelCTL.instance.spinResult);
        LevelCTL.instance.PlaySpinWinAnm();

    }

    public void StartPlaySpinAnm()
    {
        SetPointWin();
        LevelCTL.instance.UniStartPlaySpinAnm();




    }



    public void AddWinProbty()
    {
        // From its 0.1 start, each raise grows the chance by a tenth, up to 0.5.
        wildBonusProbty *= 1.1f;
        wildBonusProbty = Mathf.Min(wildBonusProbty, 0.5f);

        ProbtyManager.UniAddWinProbty();
    }

    public void SubWinProbty()
    {
        wildBonusProbty *= 0.85f;
        wildBonusProbty = Mathf.Min(wildBonusProbty, 0.1f);

        ProbtyManager.UniSubWInProbty();
    }
}
