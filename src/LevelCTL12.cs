/*
 * Letter bonus level. When a spin wins normal credits, a chance decides whether a letter effect
 * plays, and three seconds later the letter mini game opens on top of the UI. The round data and
 * win effects are recorded either right away or when the mini game calls LetterEnd.
 */
using UnityEngine;

public class LevelCTL12 : MonoBehaviour, NLevelCTL.ICheckSpinResult, NProbty.IWinProbtyCTL {

    public float letterProbty;


    public Level12MiniGame letters;
    public AudioClip letterClip;
    public GameObject letterObj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    #region ICheckSpinResult Members

    public void CheckSpinResult()
    {
        LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.CheckSpinResult);
        LevelCTL.instance.spinResult = new SpinResult();
        LevelCTL.instance.spinResult.CheckResult();
        LevelCTL.instance.spinResult.CountWinCredits();

        // A positive normal win is required because the mini game's multipliers act on that
        // amount. With &, the random chance is drawn either way.
        if (MyExten.Probty(this.letterProbty) & LevelCTL.instance.spinResult.normalWinCredits > 0)
        {
            //播放letter动画
            this.letterObj.SetActive(true);
            Sound.instances.PlayEffect(letterClip);
            Invoke("GetLetters", 3f);
            //播放letter音效
        }
        else
        {
            LevelCTL.instance.roundResult.SetRoundData(LevelCTL.instance.spinResult);
            LevelCTL.instance.PlaySpinWinAnm();
        }
    }

    private void GetLetters()
    {
        this.letterObj.SetActive(false);
        // Passing false keeps the prefab's local layout instead of its world position.
        Instantiate(letters).transform.SetParent(UIComForms.instance.transform, false);
    }

    #endregion

    public void LetterEnd()
    {
        LevelCTL.instance.roundResult.SetRoundData(LevelCTL.instance.spinResult);
        LevelCTL.instance.PlaySpinWinAnm();
    }

    #region IWinProbtyCTL Members

    public void AddWinProbty()
    {
        ProbtyManager.UniAddWinProbty();
        this.letterProbty += 0.05f;
        this.letterProbty = Mathf.Min(0.25f, this.letterProbty);
    }

    public void SubWinProbty()
    {
        ProbtyManager.UniSubWInProbty();
        this.letterProbty -= 0.05f;
        this.letterProbty = Mathf.Max(0.04f, this.letterProbty);
    }

    #endregion
}
