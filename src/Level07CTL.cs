/*
 * Runs the free-spin wild columns of a slot level. The reels are grouped into columns, and during
 * free spins columns 2 to 4 can each gain one wild, which then expands over the whole column. A
 * column that has been set stays fully wild on later free spins until FristFreeSpinSpecail clears
 * the flags for a new run. Outside free spins the column effects are hidden, and normalWildNum is
 * written to the wild's cardChooseNum before the shared result is set.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class Level07CTL : MonoBehaviour, NLevelCTL.ISetSpinResult, NLevelCTL.IFristFreeSpinSpecail, NLevelCTL.ICheckSpinResult, NProbty.IWinProbtyCTL {

    public List<Level07Group> cardGroups = new List<Level07Group>();

    private LevelCTL levelCtl;

    public int normalWildNum;
    public float freeSpinWildProbty;

    public GameObject[] wildGroups;

    void Start()
    {
        this.levelCtl = LevelCTL.instance;
        this.Init();
    }

    public void Init()
    {
        this.cardGroups.Clear();
        for (int i = 0; i <= Cards.instance.maxGroupInt; i++)
        {
            this.cardGroups.Add(new Level07Group());

            for (int j = 0; j <= Cards.instance.maxRowInt; j++)
            {
                this.cardGroups[i].cardList.Add(Cards.instance.cards[i, j]);
            }
            this.cardGroups[i].groupIndex = i;
            // Column 2 maps to wildGroups[0], column 3 to [1] and column 4 to [2]; SetSpinResult
            // only sets columns 2 to 4.
            this.cardGroups[i].bigWildIndex = i - 2;
        }
    }

    #region ISetSpinResult Members

    public void SetSpinResult()
    {
        // A value above -1 is treated as a free spin in progress.
        if (this.levelCtl.roundResult.nextFreeSpinTimes > -1)
        {
            this.levelCtl.UniSetSpinResult();
            // Wilds from the shared result are swapped for random normal types, so free-spin wilds
            // come only from the column logic below.
            foreach (ACard item in Cards.instance.allCards)
            {
                if (item.cardType == ACardProb.CardType.Wild)
                {
                    item.cardType = CardData.GetNormalTypeRandom();
                }
            }


            for (int i = 2; i <= 4; i++)
            {
                // A column set on an earlier free spin is filled with wilds at once; any other
                // column gets a chance of one wild, which CheckSpinResult then expands.
                if (this.cardGroups[i].isSeted)
                {
                    this.cardGroups[i].SetGroupType(ACardProb.CardType.Wild);
                }
                else
                {
                    this.cardGroups[i].SetWild(this.freeSpinWildProbty);
                }
            }
            this.levelCtl.StartPlaySpinAnm();
            return;
        }
        else
        {
            DesAllGroupWild();
            CardData.instance.allCardProbInfo[ACardProb.CardType.Wild].cardChooseNum = this.normalWildNum;
            this.levelCtl.UniSetSpinResult();
            this.levelCtl.StartPlaySpinAnm();
        }
    }

    #endregion



    #region IFristFreeSpinSpecail Members

    public void FristFreeSpinSpecail()
    {
        UISpin.instance.freeSpinTips.gameObject.SetActive(true);
        UISpin.instance.SetFSTipsTimes(this.levelCtl.roundResult.totalFreeSpins, this.levelCtl.roundResult.nextFreeSpinTimes);
        foreach (Level07Group item in this.cardGroups)
        {
            item.isFristSet = false;
            item.isSeted = false;
        }

        // Starts the spin after four seconds, leaving time for the tips panel to show.
        this.levelCtl.Invoke(this.levelCtl.ASpinStart, 4f);
    }
    #endregion



    #region ICheckSpinResult Members

    public void CheckSpinResult()
    {
        if (this.levelCtl.roundResult.nextFreeSpinTimes > -1)
        {
            bool isPlayWildAnm = false;
            this.cardGroups.ForEach(x =>
            {
                // Only columns that got their first wild this spin expand and play the column
                // effect. SetGroupType clears isFristSet, so the effect plays once per column.
                if (x.isFristSet)
                {
                    x.SetGroupType(ACardProb.CardType.Wild);
                    x.PlayAnm(this.wildGroups[x.bigWildIndex]);
                    isPlayWildAnm = true;
                }
            });
            if (isPlayWildAnm)
            {
                // The one-second wait lets the column effect show before wins are counted.
                Invoke("UniCheckSpinResult", 1f);
            }
            else
            {
                Invoke("UniCheckSpinResult", 0.01f);
            }
        }
        else
        {
            Invoke("UniCheckSpinResult", 0.01f);
        }
    }

    #endregion

    private void UniCheckSpinResult()
    {
        this.levelCtl.UniCheckSpinResult();
        this.levelCtl.PlaySpinWinAnm();
    }

    private void DesAllGroupWild()
    {
        foreach (var item in this.cardGroups)
        {
            item.DesAnm();
        }
    }

    #region IWinProbtyCTL Members

    public void AddWinProbty()
    {
        ProbtyManager.UniAddWinProbty();
        // For example, 0.1 becomes 0.11, and repeated calls stop at 0.2. SubWinProbty multiplies
        // by 0.8, with a floor of 0.02.
        this.freeSpinWildProbty *= 1.1f;
        this.freeSpinWildProbty = Mathf.Min(0.2f, this.freeSpinWildProbty);
    }

    public void SubWinProbty()
    {
        ProbtyManager.UniSubWInProbty();
        this.freeSpinWildProbty *= 0.8f;
        this.freeSpinWildProbty = Mathf.Max(0.02f, this.freeSpinWildProbty);
    }

    #endregion
}

public class Level07Group
{
    public List<ACard> cardList = new List<ACard>();
    public bool isSeted;
    public bool isFristSet;
    public int groupIndex;
    public int bigWildIndex;
    public GameObject groupAnm;

    public void SetGroupType(ACardProb.CardType type)
    {
        foreach (ACard item in cardList)
        {
            item.cardType = type;
        }

        this.isSeted = true;
        this.isFristSet = false;
    }

    public void SetWild(float probty)
    {
        foreach (ACard item in this.cardList)
        {
            // Because the operator is &, Tools.Probty runs even when myGroupInt is 0. The loop
            // stops at the first hit, so a column gets at most one wild.
            if (item.myGroupInt > 0 & Tools.Probty(probty))
            {
                item.cardType = ACardProb.CardType.Wild;
                this.isSeted = true;
                this.isFristSet = true;
                break;
            }
        }
    }

    public void PlayAnm(GameObject go)
    {
        if (this.groupAnm == null)
        {
            this.groupAnm = go;
        }

        this.groupAnm.SetActive(false);
        this.groupAnm.SetActive(true);

        cardList.ForEach(card =>
        {
            // Card sprites become fully transparent so only the column effect shows; DesAnm sets
            // them back to white.
            card.cardSpiRender.color = new Color(0, 0, 0, 0);
        });
    }

    public void DesAnm()
    {
        if (groupAnm != null)
        {
            groupAnm.SetActive(false);
            cardList.ForEach(card =>
            {
                card.cardSpiRender.color = Color.white;
            });
        }
    }
}
