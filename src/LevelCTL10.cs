/*
 * Attack level. After a spin, a single combination step either turns every card in play in columns
 * 2 to 5 wild, or re-rolls some normal cards with a chance of wild. A hit effect plays on each
 * changed card, and the spin result flow resumes after 1.2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LevelCTL10 : MonoBehaviour, NLevelCTL.IStartComb, NLevelCTL.IOnCombEnd, NProbty.IWinProbtyCTL {

    public List<Card10> allCards10 = new List<Card10>();
    private LevelCTL levelCtl;
    public GameObject airPlaneAnm;
    public GameObject cardBeAttackAnm;
    public float beAttackprobty = 0.5f;
    public float wildProbty = 0.1f;

    public float allWildProbty = 0.1f;
    private bool isCombed=false;

	// Use this for initialization
	void Start () {
        this.levelCtl = LevelCTL.instance;
        this.Init();
	}
	
    private void Init()
    {
        this.allCards10.Clear();
        foreach (var item in Cards.instance.allCards)
        {
            this.allCards10.Add(item.gameObject.AddComponent<Card10>());
        }
    }

    #region IStartComb Members

    public void StartComb()
    {
        // isCombed lets the step run once per spin; the next call ends the step and clears the
        // flag through OnCombEnd.
        if (this.isCombed)
        {
            OnCombEnd();
        }
        else
        {
            this.isCombed = true;
            Cards.ClearWinAnm();
            Invoke("Comb", 1);
        }
    }
    #endregion

    private void Comb()
    {

        // The result flow resumes 1.2 seconds after the step starts, after the card changes below
        // are applied.
        this.levelCtl.Invoke(this.levelCtl.OnSpinAnmPlayEnd, 1.2f);
        if (Tools.Probty(this.allWildProbty))
        {
            Sound.instances.PlayEffect("Sound_accelerate");
            foreach (Card10 card in this.allCards10)
            {
                // myGroupInt above 1 and below 6 means columns 2 to 5.
                if (card.card.isInGame & card.card.myGroupInt > 1 & card.card.myGroupInt < 6)
                {
                    card.card.cardType = ACardProb.CardType.Wild;
                    card.PlayBeAttackAnm();
                }
            }
        }
        else
        {
            Sound.instances.PlayEffect("Sound_accelerate");
            foreach (Card10 card in this.allCards10)
            {
                // Special cards are left alone. Each other card changes with chance
                // beAttackprobty, first to a random normal type and then, with chance wildProbty,
                // to a wild.
                if (card.card.isInGame & !CardData.instance.allCardProbInfo[card.card.cardType].isSpecailCard && Tools.Probty(this.beAttackprobty))
                {
                    card.card.cardType = CardData.GetNormalTypeRandom();

                    if (Tools.Probty(this.wildProbty))
                    {
                        card.card.cardType = ACardProb.CardType.Wild;
                    }
                    card.PlayBeAttackAnm();
                }
            }
        }
        Cards.ShowCardType(0.2f);
    }

    #region IWinProbtyCTL Members

    public void SubWinProbty()
    {
        ProbtyManager.UniSubWInProbty();
        // Lowering the win chance switches off the all-wild outcome entirely; AddWinProbty sets it
        // to 0.05.
        this.allWildProbty = 0;
        this.wildProbty -= 0.02f;
        this.wildProbty = Mathf.Max(this.wildProbty, 0.02f);
    }

    public void AddWinProbty()
    {
        ProbtyManager.UniAddWinProbty();
        this.allWildProbty = 0.05f;
        this.wildProbty += 0.02f;
        this.wildProbty = Mathf.Min(this.wildProbty,  0.2f);
    }

    #endregion

    #region IOnCombEnd Members

    public void OnCombEnd()
    {
        this.isCombed = false;
        this.levelCtl.ASpinEnd();
    }
    #endregion
}
