/*
 * Runs cascading wins for one slot level. After a winning spin, Comb gives each winning card a new
 * random symbol, sometimes wild, and moves it to its column's top slot. Every card then falls to
 * its new row through Card06, and control returns to the shared controller one second later. Each
 * check multiplies the win by bonusBet and then doubles bonusBet, while the wild chance drops by a
 * quarter per cascade. CombEnd restores both values when a spin stops winning.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCTL06 : MonoBehaviour, NLevelCTL.IStartComb, NLevelCTL.ICheckSpinResult, NProbty.IWinProbtyCTL
{
    LevelCTL levelCtl;

    public float bonusBet = 1;
    public GameObject bonusBetAnm;
    public Text bonusBetText;

    public float combDefWildProbty = 0.1f;
    /// <summary>
    /// The wild chance for the current cascade. Example: 0.1, then 0.075, then 0.05625.
    /// </summary>
    public float combCurWildProbty = 0.1f;

    public AudioClip combSound;
    // Use this for initialization
    void Start()
    {
        levelCtl = LevelCTL.instance;


        Cards.instance.allCards.ForEach((card) =>
        {
            card.gameObject.AddComponent<Card06>();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void StartComb()
    {
        if (levelCtl.spinResult.isWin)
        {
            Invoke("Comb", 1);
        }
        else
        {
            CombEnd();
        }
    }

    public void Comb()
    {
        //给出待下的牌

        foreach (ACard aCard in Cards.instance.allCardsInGame)
        {
            if (aCard.isWin)
            {
                aCard.cardType = CardData.GetNormalTypeRandom();
                if (Tools.Probty(combCurWildProbty))
                {
                    aCard.cardType = ACardProb.CardType.Wild;
                }
                // Winning cards restart at the top slot of their column so they drop in from
                // there.
                aCard.transform.position = Cards.instance.cards[aCard.myGroupInt, 0].transform.position;
            }
        }

        combCurWildProbty *= 0.75f;
        ACard[,] cards = Cards.instance.cards;
        Cards.instance.allCardsInGame.ForEach(
            (card) =>
            {
                int group = card.myGroupInt;
                // Only rows 1 to 3 are passed, so array index i stands for row i + 1.
                card.GetComponent<Card06>().SetCardFall(new bool[] { cards[group, 1].IsWin, cards[group, 2].IsWin, cards[group, 3].IsWin });

            });



        // All fall targets are worked out before any card moves, because SetNewCard changes
        // myRowInt, which SetCardFall reads.
        Cards.instance.allCardsInGame.ForEach((card) =>
        {
            card.isWin = false;
            card.GetComponent<Card06>().SetNewCard();
            card.GetComponent<Card06>().CardFall();
            card.CardShowType();
            card.isWin = false;
        });
        Cards.instance.GetCards();

        Cards.instance.cardsMask.gameObject.SetActive(false);
        levelCtl.Invoke(levelCtl.OnSpinAnmPlayEnd, 1);

    }


    /// <summary>
    /// 
    /// 统计一次连锁的积分
    /// </summary>
    void CountACombWinCredits()
    {
        levelCtl.spinResult.CountWinCredits();
        levelCtl.spinResult.normalWinCredits *= bonusBet;
    }
    public void CombEnd()
    {

        bonusBet = 1;

        combCurWildProbty = combDefWildProbty;

        levelCtl.OnCombEnd();
        bonusBetAnm.SetActive(false);
    }


    public void CheckSpinResult()
    {

        LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.CheckSpinResult);
        LevelCTL.instance.spinResult = new SpinResult();
        LevelCTL.instance.spinResult.CheckResult();
        CountACombWinCredits();
        LevelCTL.instance.roundResult.SetRoundData(LevelCTL.instance.spinResult);
        LevelCTL.instance.PlaySpinWinAnm();

        // The badge appears only from the second check of a chain. The first check pays x1 with no
        // badge, the next pays x2, then x4.
        if (bonusBet > 1)
        {
            bonusBetAnm.SetActive(false);
            bonusBetAnm.SetActive(true);
            bonusBetText.text = "X" + bonusBet.ToString("n0");
        }
        bonusBet *= 2;
    }


    public void AddWinProbty()
    {
        combDefWildProbty += 0.03f;
        combDefWildProbty = Mathf.Min(0.4f, combDefWildProbty);

        ProbtyManager.UniAddWinProbty();
    }

    public void SubWinProbty()
    {
        combDefWildProbty -= 0.03f;
        if (GameData.gameData.TotalCredits > 50000)
            combDefWildProbty = Mathf.Max(0.17f, combDefWildProbty);
        else
            combDefWildProbty = Mathf.Max(0.22f, combDefWildProbty);

        ProbtyManager.UniSubWInProbty();
    }
}
