/*
 * Lucky wild level. When the reels stop, a level-wide chance decides whether cards may turn wild,
 * and then each card in play is tested on its own. Chosen cards become wild at once, and an effect
 * flies from the origin to each card, spinning and growing before the new type is shown. The
 * result is checked three seconds later, or at once if no card was chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LevelCTL11 : MonoBehaviour, NLevelCTL.IOnSpinAnmPlayEnd, NProbty.IWinProbtyCTL {

    private LevelCTL levelCtl;

    public float toBeWildProbty;
    public float eachCardWildProbty;
    public GameObject toBeWildAnm;

    //次级变wild时显示wild动画及音效
    const string luckySoundStr = "luckyclover_wild_in_show";

    private List<ACard> toBeWildCards = new List<ACard>();
    /// <summary>
    /// Keeps one effect object per card so it can be reused across spins.
    /// </summary>
    private Dictionary<ACard, GameObject> wildAnms = new Dictionary<ACard, GameObject>();

    void Awake()
    {
        this.levelCtl = LevelCTL.instance;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    #region IOnSpinAnmPlayEnd Members

    public void OnSpinAnmPlayEnd()
    {
        ToBeWild();
    }

    #endregion

    private void ToBeWild()
    {
        toBeWildCards.Clear();
        if (MyExten.Probty(this.toBeWildProbty))
        {
            foreach (ACard card in Cards.instance.allCardsInGame)
            {
                if (MyExten.Probty(this.eachCardWildProbty))
                {
                    toBeWildCards.Add(card);
                }
            }
            // Even when the level-wide chance passes, every card can fail its own test, and then
            // the result is checked at once.
            if (toBeWildCards.Count > 0)
            {
                PlayToBeCardAnm();
            }
            else
            {
                ToBeWildEnd();
            }

        }
        else
        {
            ToBeWildEnd();
        }
    }

    private void PlayToBeCardAnm()
    {
        Sound.instances.PlayEffect(luckySoundStr);
        for (int i = 0; i < toBeWildCards.Count; i++)
        {
            // index is copied on each pass so the completion callbacks read their own card.
            int index = i;
            toBeWildCards[index].cardType = ACardProb.CardType.Wild;

            if (!wildAnms.ContainsKey(toBeWildCards[index]))
            {
                wildAnms.Add(toBeWildCards[index], null);
            }

            if (wildAnms[toBeWildCards[index]] == null)
            {
                wildAnms[toBeWildCards[index]] = GameObject.Instantiate(this.toBeWildAnm);
            }

            wildAnms[toBeWildCards[index]].SetActive(false);
            wildAnms[toBeWildCards[index]].SetActive(true);
            // The effect starts at the world origin at normal size before moving to the card.
            wildAnms[toBeWildCards[index]].transform.position = Vector3.zero;
            wildAnms[toBeWildCards[index]].transform.localScale = Vector3.one;

            wildAnms[toBeWildCards[index]].transform.DOMove(toBeWildCards[index].transform.position, 1).OnComplete(()=>{
              
            });
            wildAnms[toBeWildCards[index]].transform.DOScale(1.35f, 1);
            wildAnms[toBeWildCards[index]].transform.DORotate(new Vector3(0, 0, 360 * 4), 2, RotateMode.FastBeyond360).
                OnComplete(() => {
                    
                    // The card shows its new wild type only when the two-second spin ends.
                    toBeWildCards[index].CardShowType();
                    wildAnms[toBeWildCards[index]].transform.DOScale(1, 0.35f).SetEase(Ease.InOutBack).
                    OnComplete(()=> {
                        wildAnms[toBeWildCards[index]].SetActive(false);
                    });
                });
        }
        // Three seconds covers the two-second spin and the 0.35-second shrink before the result is
        // checked.
        Invoke("ToBeWildEnd", 3);
    }

    private void ToBeWildEnd()
    {
        this.levelCtl.CheckSpinResult();
    }

    #region IWinProbtyCTL Members

    public void AddWinProbty()
    {
        ProbtyManager.UniAddWinProbty();
        this.toBeWildProbty += 0.05f;
        // The level-wide chance moves by 0.05 per step, kept between 0.05 and 0.25.
        this.toBeWildProbty = Mathf.Min(this.toBeWildProbty, 0.25f);
    }

    public void SubWinProbty()
    {
        ProbtyManager.UniSubWInProbty();
        this.toBeWildProbty -= 0.05f;
        this.toBeWildProbty = Mathf.Max(this.toBeWildProbty, 0.05f);
    }

    #endregion
}
