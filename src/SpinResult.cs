/*
 * Generates and evaluates one spin. SetAllChooseType builds a weighted pool of card types, and
 * SetResult assigns each card a type drawn from it, replacing types barred from the card's group.
 * CheckResult gathers special cards by type, clears the win flags and finds the winning lines;
 * CountWinCredits then prices those lines, scales them by the current bet and adds any-position
 * and credits-point payouts. Each step reads state left by the one before, so they run in that
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpinResult
{
    public bool isWin;
    /// <summary>
    /// Pool where repeats act as weights: a type added three times is three times as likely as one
    /// added once.
    /// </summary>
    List<ACardProb.CardType> allChooseType = new List<ACardProb.CardType>();

    public List<OneLine> winningLines = new List<OneLine> ();
    public bool hasFiveOfAKind;

    public float normalWinCredits;
    public float anotherWinCredits;

    public Dictionary<ACardProb.CardType,List<ACard>> specailGrids
        = new Dictionary<ACardProb.CardType,List<ACard>>();
    public int BonusCardNum{
        get{
    	    if(specailGrids.ContainsKey(ACardProb.CardType.Bonus))
                return specailGrids[ACardProb.CardType.Bonus].Count;
        return 0;}
    }
    public int JackpotCardNum{
        get{    
        if(specailGrids.ContainsKey(ACardProb.CardType.Jackpot))
            return specailGrids[ACardProb.CardType.Jackpot].Count;
        return 0;}
    }
    public int FreeSpinCardNum{
        get{    
           if(specailGrids.ContainsKey(ACardProb.CardType.FreeSpin))
            return specailGrids[ACardProb.CardType.FreeSpin].Count;
        return 0;}
    }

    public void SetAllChooseType()
    {
    	ProbtyManager.ProbtyCTL();
        allChooseType.Clear();
        foreach (var _cardProb in CardData.instance.allCardProbs) {
            // A type enters the pool only if its probability roll passes, for example
            // cardChooseNum 3 in a 20-entry pool gives each card a 3/20 chance of that type.
            if (Tools.Probty (_cardProb.cardChooseProbty)) {
                for (int i = 0; i < _cardProb.cardChooseNum; i++) {
                    allChooseType.Add (_cardProb.cardType);
                }
            }
        }
    }
    
    public ACardProb.CardType ChooseATypeFormPool()
    {
        ACardProb.CardType chooseType = ACardProb.CardType.Type01;
        // Random.Range with ints excludes the upper bound, so every entry can be drawn; the pool
        // needs at least one entry or indexing throws.
        chooseType = allChooseType [Random.Range (0, allChooseType.Count)];
        return chooseType;
    }

    public void SetCardPool()
    {
    }

    public void SetResult()
    {
        // specailGrids is cleared here rather than in CheckResult, so each spin calls SetResult
        // before CheckResult.
        specailGrids.Clear ();
        
        foreach (ACard _card in Cards.instance.allCards) {
            _card.cardType = ChooseATypeFormPool ();
            // A type barred from this card's group is swapped for a random normal type.
            if(CardData.instance.allCardProbInfo[_card.cardType].doNotApreanceGroup.Contains(_card.myGroup))
            {
                _card.cardType = CardData.GetNormalTypeRandom();
            }
        }
    }

    public void CheckResult()
    {
    	isWin = false;
        foreach (ACard _card in Cards.instance.allCards) {
            _card.isWin = false;
            // Special cards in group 0 or row 0 are not collected.
            if(CardData.instance.allCardProbInfo[_card.cardType].isSpecailCard&&_card.myGroup!=ACard.CardGroup.Group00&&_card.myRow!=ACard.CardRow.Row00)
            {
                if (!specailGrids.ContainsKey(_card.cardType)) {
                    specailGrids.Add(_card.cardType,new List<ACard>());
                }
                if(_card.myGroup!=ACard.CardGroup.Group00&&_card.myRow!=ACard.CardRow.Row00)
                    specailGrids[_card.cardType].Add(_card);
            }
        }
        winningLines.Clear ();
        hasFiveOfAKind = false;
        foreach (ACard _myCard in Cards.instance.allCards) {
            // Win flags are reset again just before line evaluation so only this spin's lines mark
            // cards.
            _myCard.isWin = false;
        }
        //普通獎勵計算
        winningLines.AddRange((CheckWinningLines (DataSaver_WinLinesOrder.instance.winLines, Cards.instance.minWinGroupInt, Cards.instance.maxGroupInt)));
    }
    /// <summary>
    /// Walks groups 1 to maxGroup along each line's rows: a Wild extends the run, the first
    /// non-Wild fixes the type, and a different type ends the run at i-1. For example Wild, A, A, B
    /// gives a match of 3 of type A.
    /// </summary>
    List<OneLine> CheckWinningLines (List<OneLine> allWinningLine, int minGroup,int maxGroup)
    {
        List<OneLine> chooseWinning = new List<OneLine> ();
        int winNum = 1;
        bool firstCard = false;
        ACardProb.CardType lastCardType = ACardProb.CardType.Type00;
        foreach (var _line in allWinningLine) {
            winNum = 1;
            firstCard = false;
            // Starting as Wild means a line made only of Wilds is priced as Wild.
            lastCardType = ACardProb.CardType.Wild;
            for (int i=1;i<=maxGroup;i++) {
                if(Cards.instance.cards[i,_line.lineOrder[i]].cardType ==ACardProb.CardType.Wild)
                {
                    winNum = i;
                }
                else if(Cards.instance.cards[i,_line.lineOrder[i]].cardType ==lastCardType||!firstCard)
                {
                    lastCardType = Cards.instance.cards[i,_line.lineOrder[i]].cardType;
                    firstCard = true;
                    winNum = i;
                }
                else
                {
                    winNum = i-1;
                    break;
                }   
            }
            // A line wins if the run reaches minGroup, its type is not special, and that type pays
            // something at minGroup matches.
            if (winNum >= minGroup&&!CardData.instance.allCardProbInfo[lastCardType].isSpecailCard&&CardData.instance.allCardProbInfo[lastCardType].cardValues[minGroup]>0) {
                isWin = true;

                // Every found line starts with a multiplier of 1.
                chooseWinning.Add(CopyAline (_line.lineOrder, winNum,lastCardType,1));
            }
        }
        return chooseWinning;
    }
    
    public OneLine CopyAline(int[] order, int winNum,ACardProb.CardType winType,float winBet)
    {
        OneLine theLine = new OneLine ();
        for (int i = 0; i < order.Length; i++) {
            theLine.lineOrder [i] = order [i];
        }
        // Marks the matched cards, groups 1 to winNum, as winners.
        for (int i = 1; i <= winNum; i++) {
            SetWinCard (Cards.instance.cards[i,order[i]], true);
        }
        theLine.lineType = winType;
        theLine.lineWinNum = winNum;
        theLine.lineValueBet = winBet;
        return theLine;
    }

    //WinCard设置
    public void SetWinCard(ACard card,bool isWin)
    {
        card.isWin = isWin;
    }

    public void CountWinCredits(){
        hasFiveOfAKind = false;
        normalWinCredits = 0;
        //一般ＢＯＮＵＳ
        foreach (var _winLine in winningLines) {
            // The table is indexed by match count, so a four-card match reads cardValues[4].
            _winLine.lineBaseValue = CardData.instance.allCardProbInfo [_winLine.lineType].cardValues [_winLine.lineWinNum];
            
            normalWinCredits += _winLine.GetLineTotalValue ();
            if(_winLine.lineWinNum>=5)
            {
                hasFiveOfAKind = true;
            }
        }

        // Line values are in bet units, for example lines summing to 12 at bet 5 give 60.
        normalWinCredits *= GameData.gameData.CurBet;

        // Type00 here means no any-position card type is configured.
        if (CardData.instance.anyPositionWinCardType != ACardProb.CardType.Type00) {
            int specailTimes =0;
            List<ACard> haveCards = Cards.GetCardNumInGame (CardData.instance.anyPositionWinCardType);
            // The count is capped at the group count before looking up its value.
            specailTimes = Mathf.Min(haveCards.Count,Cards.instance.maxGroupInt);
            float specailWin = CardData.GetCardValue(CardData.instance.anyPositionWinCardType,specailTimes)*GameData.gameData.CurBet;
            normalWinCredits += specailWin;

            if(specailWin>0)
            {
                // Counted cards are marked as winners only when they actually pay.
                haveCards.ForEach((myCard) => 
                {
                   myCard.IsWin = true;
                });
            }
        }

        if(CardData.instance.allCardType.Contains(ACardProb.CardType.CreditsPoint))
        {
            // One random value is drawn per spin and shared by every credits-point card; the int
            // range gives an index from 0 to maxGroupInt-1.
            float creditPoint =CardData.GetCardValue(ACardProb.CardType.CreditsPoint,Random.Range(0,Cards.instance.maxGroupInt));
            float creditPointAll = 0;
            // Only in-game cards count, so GetCards must have rebuilt allCardsInGame.
            foreach (var _card in Cards.instance.allCardsInGame) 
            {
                if(_card.cardType == ACardProb.CardType.CreditsPoint)
                {
                    // For example value 2, three cards and bet 5 add 30 in total, and each card
                    // shows 10.
                    creditPointAll+=creditPoint;
                    _card.pointCreditsValue = creditPoint*GameData.gameData.CurBet;
                }
            }
            creditPointAll*=GameData.gameData.CurBet;
            normalWinCredits+=creditPointAll;
        }
    }
}
