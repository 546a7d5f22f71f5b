/*
 * Goal bonus level. Each spin may put one extra wild on a random card in play. If any winning line
 * contains a wild, a goal effect plays and a bonus is paid, and the usual end-of-win flow resumes
 * four seconds later.
 */
using UnityEngine;

public class LevelCTL09 : MonoBehaviour, NLevelCTL.IOnSpinWinAnmPlayEnd, NLevelCTL.ISetSpinResult, NProbty.IWinProbtyCTL {

    private LevelCTL levelCtl;

    private bool isGoal;
    public GameObject goalAnm;
    public AnmTextUI goalText;

    public float wildProbty = 0.1f;


	// Use this for initialization
	void Start () {
        this.levelCtl = LevelCTL.instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Init()
    {
        
    }

    private void AIPlay()
    {
        
    }

    #region ISetSpinResult Members

    public void SetSpinResult()
    {
        this.isGoal = false;
        this.levelCtl.UniSetSpinResult();
        if (Tools.Probty(this.wildProbty))
        {
            // Integer Random.Range excludes its upper bound, so any card in play can be picked.
            Cards.instance.allCardsInGame[Random.Range(0, Cards.instance.allCardsInGame.Count)].cardType = ACardProb.CardType.Wild;
        }
        this.levelCtl.StartPlaySpinAnm();
    }

    #endregion

    #region IOnSpinWinAnmPlayEnd Members

    public void OnSpinWinAnmPlayEnd()
    {
        foreach (var item in this.levelCtl.spinResult.winningLines)
        {
            if (item.IsContainTypeInWinLine(ACardProb.CardType.Wild))
            {
                this.isGoal = true;
                break;
            }
        }

        if (this.isGoal)
        {
            PlayGoalAnm();
        }
        else
        {
            this.levelCtl.UniOnSpinWinAnmPlayEnd();
        }
    }

    private void PlayGoalAnm()
    {
        this.goalAnm.SetActive(false);
        this.goalAnm.SetActive(true);
        // The bonus is 8 to 19 times the current bet; at a bet of 2 that is 16 to 38.
        float goalCredits = Random.Range(8, 20) * GameData.gameData.CurBet;
        this.goalText.DoDeltaChange(goalCredits, 0, 2);
        GameData.WinCredits(goalCredits, false);
        // GetGoalCredits hides the effect and then continues the end-of-win flow.
        Invoke("GetGoalCredits", 4f);
        LevelUIButtons.instance.PlayTotalCreditsAnm(1);
    }

    private void GetGoalCredits()
    {
        this.goalAnm.SetActive(false);
        this.levelCtl.UniOnSpinWinAnmPlayEnd();
    }

    private void AnmEnd()
    {

    }

    #endregion

    #region IWinProbtyCTL Members

    public void AddWinProbty()
    {
        ProbtyManager.UniAddWinProbty();
        // Each step moves the chance by 0.05, kept between 0.04 and 0.4; starting from 0.1, six
        // increases reach 0.4.
        this.wildProbty = Mathf.Min(this.wildProbty + 0.05f, 0.4f);
    }

    public void SubWinProbty()
    {
        ProbtyManager.UniSubWInProbty();
        this.wildProbty = Mathf.Max(this.wildProbty - 0.05f, 0.04f);
    }

    #endregion
}
