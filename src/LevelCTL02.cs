/*
 * Adds sticky wilds during free spins for one slot level. Each spin, SetSpinResult first clears
 * sticky flags if free spins have just ended, then draws results and swaps any wild in group 1 for
 * a random normal symbol. CheckSpinResult then marks every wild as sticky while free spins remain
 * and forces sticky cards back to wild. If SetWildStayIn reports true for any card, the win check
 * is delayed by one second.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelCTL02 : MonoBehaviour, NLevelCTL.ISetSpinResult, NLevelCTL.ICheckSpinResult, NLevelCTL.IOnFreeSpinEnd
{

    private LevelCTL levelCtl;
    public GameObject aWildMask;

    private bool isFreeSpinEnd;
    private bool hasNewWild;

    private List<ACard> group01Cards = new List<ACard>();
    // Use this for initialization
    void Start()
    {
        levelCtl = LevelCTL.instance;
        InitCards();
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void InitCards()
    {
        group01Cards.Clear();
        foreach (ACard aCard in Cards.instance.allCards)
        {
            aCard.gameObject.AddComponent<Card02>();
            if (aCard.myGroupInt == 1)
            {
                group01Cards.Add(aCard);
            }
        }
    }

    private void SetWildCard()
    {
        // Sticky wilds apply only while nextFreeSpinTimes is 0 or more.
        if (levelCtl.roundResult.nextFreeSpinTimes > -1)
        {
            int allCardCount = Cards.instance.allCardsInGame.Count;
            for (int i = 0; i < allCardCount; i++)
            {
                ACard aCard = Cards.instance.allCardsInGame[i];
                Card02 card02 = Cards.instance.allCardsInGame[i].GetComponent<Card02>();

                if (aCard.cardType == ACardProb.CardType.Wild)
                {
                    card02.isStayInWild = true;

                }
                // A card marked in an earlier spin stays wild even if this spin drew another
                // symbol for it.
                if (card02.isStayInWild)
                {
                    aCard.cardType = ACardProb.CardType.Wild;
                    if (card02.SetWildStayIn())
                    {
                        if (!hasNewWild)
                            hasNewWild = true;
                    }
                }
            }
        }
    }



    public void CheckSpinResult()
    {
        SetWildCard();
        // hasNewWild is cleared at the start of each SetSpinResult, so it reflects only the
        // current spin.
        if (hasNewWild)
        {
            Invoke("MyCheckSpinResult", 1);
        }
        else
        {
            MyCheckSpinResult();
        }

    }

    void MyCheckSpinResult()
    {
        levelCtl.SetCurStateType(LevelCTL.LevelStateType.CheckSpinResult);
        levelCtl.spinResult.CheckResult();
        levelCtl.spinResult.CountWinCredits();
        levelCtl.roundResult.SetRoundData(levelCtl.spinResult);
        levelCtl.PlaySpinWinAnm();
    }


    public void SetSpinResult()
    {
        hasNewWild = false;

        // isFreeSpinEnd is set by OnFreeSpinEnd. Sticky flags and masks are therefore dropped on
        // the first spin after free spins end, not at the moment they end.
        if (isFreeSpinEnd)
        {
            foreach (ACard aCard in Cards.instance.allCardsInGame)
            {
                aCard.GetComponent<Card02>().isStayInWild = false;
                aCard.GetComponent<Card02>().DestroyWildMask();

            }
            isFreeSpinEnd = false;
        }
        foreach (ACard aCard in Cards.instance.allCardsInGame)
        {
            aCard.cardSpiRender.SetAlpha(1);//背景透明度变化
        }
        levelCtl.SetCurStateType(LevelCTL.LevelStateType.SetSpinResult);
        levelCtl.spinResult.SetAllChooseType();
        levelCtl.spinResult.SetResult();
        // Group 1 never keeps a freshly drawn wild. Sticky wilds restored later in CheckSpinResult
        // are not affected by this.
        foreach (ACard aCard in group01Cards)
        {
            if (aCard.cardType == ACardProb.CardType.Wild)
            {
                aCard.cardType = CardData.GetNormalTypeRandom();
            }
        }

        levelCtl.StartPlaySpinAnm();
    }

    public void OnFreeSpinEnd()
    {
        isFreeSpinEnd = true;
        levelCtl.UniOnFreeSpinEnd();
    }
}
