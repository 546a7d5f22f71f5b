/*
 * Accumulates one round's winnings from a SpinResult and derives win tiers and free-spin grants.
 * SetRoundData stores the spin, copies its normal win, counts free-spin cards and checks the
 * tiers. Setting NormalWinCredits or CombWinCredits through their properties also adds to
 * ARoundWinCredits, whose setter rechecks the tier flags; this class only ever sets those flags to
 * true.
 */
using UnityEngine;

public class RoundResult
{
    SpinResult aSpinResult;

    public float NormalWinCredits{
        get{
            return normalWinCredits;
        }
        set{
            normalWinCredits = value;
            // Each assignment adds its value, so assigning twice counts the amount twice.
            ARoundWinCredits +=normalWinCredits;
        }
    }
    float normalWinCredits;

    public float CombWinCredits{
        get{
            return combWinCredits;
        }
        set{
            combWinCredits = value;
            ARoundWinCredits +=combWinCredits;
        }
    }
    float combWinCredits;

    public float ARoundWinCredits{
        get{
            return aRoundWinCredits;
        }
        set{
            aRoundWinCredits = value;
            CheckBigWin ();
        }
    }
    float aRoundWinCredits;

    public bool hasMegaBet;
    public bool isBigWin;
    public bool isMegaWin;
    public bool isSuperWin;

    public int totalFreeSpins;
    public bool isFreeSpinStart;
    public int FreeSpinCardNum{
        get {
            return freeSpinCardNum;
        }
        set {
            freeSpinCardNum = value;
            // Three or more free-spin cards are needed for a grant.
            if(freeSpinCardNum>=3)
            {
                // nextFreeSpinTimes starts at -1, so the first qualifying count grants spins;
                // while it stays positive, later counts grant nothing.
                if(nextFreeSpinTimes<=0)
                {
                    // The card count indexes the table, capped at 5: four cards read
                    // cardValues[4], seven read cardValues[5].
                    nextFreeSpinTimes = (int)CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardValues[Mathf.Min(freeSpinCardNum,5)];
                    totalFreeSpins = nextFreeSpinTimes;
                }
            }
        }
    }
    int freeSpinCardNum;
    public int nextFreeSpinTimes = -1;

    public bool HasBonusGame{
        get{
            if(aSpinResult.specailGrids.ContainsKey(ACardProb.CardType.Bonus)&&aSpinResult.specailGrids[ACardProb.CardType.Bonus].Count>=3)
                return true;
            else
                return false;
        }
    }

    public int JackpotNum{
        get{
            if(aSpinResult.specailGrids.ContainsKey(ACardProb.CardType.Jackpot))
                return aSpinResult.specailGrids[ACardProb.CardType.Jackpot].Count;
            else
                return 0;
        }
    }

    public void ResetRoundData()
    {
    }

    public void SetRoundData(SpinResult spinResult)
    {
        aSpinResult = spinResult;

        CountWinCredits ();
        CountSpecail ();
        CheckBigWin ();
    }

    public void CountSpecail(){
        // The property is used so the free-spin grant logic runs; the else branch writes the field
        // and skips it.
        if(aSpinResult.specailGrids.ContainsKey(ACardProb.CardType.FreeSpin))
            FreeSpinCardNum = aSpinResult.specailGrids[ACardProb.CardType.FreeSpin].Count;
        else
            freeSpinCardNum = 0;
    }

    public void CountWinCredits(){
        // Writes the field directly, so ARoundWinCredits is not increased here.
        combWinCredits = aSpinResult.normalWinCredits;
    }

    public void CheckBigWin()
    {
        // Tiers scale with the bet, for example bet 10: any win sets hasMegaBet, 80 sets big, 100
        // mega, 200 super; a higher tier leaves the lower flags set too.
        if (aRoundWinCredits > 0)
            hasMegaBet = true;
        if (aRoundWinCredits >= GameData.gameData.CurBet * 8)
            isBigWin = true;
        if (aRoundWinCredits >= GameData.gameData.CurBet * 10)
            isMegaWin = true;
        if (aRoundWinCredits >= GameData.gameData.CurBet * 20)
            isSuperWin = true;
    }
}
