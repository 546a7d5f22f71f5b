/*
 * Keeps one scene's three jackpot pools, minor, major and super, saved in PlayerPrefs under keys
 * built from the scene name. Each round start grows the pools by a cut of the current bet, and a
 * bet change only refreshes UIJackPot. A payout of 3 symbols pays the minor pool, 4 the major and
 * 5 or more the super, and the paid pool resets to zero. Displayed totals add a bet-scaled base to
 * the stored pool.
 */
using UnityEngine;

public class JackPotDate : MonoBehaviour
{
    public SceneEnum.SceneIndex   sceneIndex;
    public float minorBet;
    public float majorBet;
    public float superBet;

    private float curMinorValue;
    private float curMajorValue;
    private float curSuperValue;



    public float CurMinorValue
    {
        get
        {
            return curMinorValue;
        }

        set
        {
            this.curMinorValue = value;
            PlayerPrefs.SetFloat("JackPotDate" + sceneIndex.ToString() + "CurMinorValue", curMinorValue);
        }
    }

    public float CurMajorValue
    {
        get
        {
            return curMajorValue;
        }
        set
        {
            this.curMajorValue = value;
            PlayerPrefs.SetFloat("JackPotDate" + sceneIndex.ToString() + "CurMajorValue", curMajorValue);
        }
    }

    public float CurSuperValue
    {
        get
        {
            return curSuperValue;
        }
        set
        {
            this.curSuperValue = value;
            PlayerPrefs.SetFloat("JackPotDate" + sceneIndex.ToString() + "CurSuperValue", curSuperValue);
        }
    }

    /// <summary>
    /// With CurBet 100 and minorBet 5, a stored pool of 40 shows as 540.
    /// </summary>
    public float CurTotalMinor
    {
        get
        {
            return CurMinorValue + GameData.gameData.CurBet * minorBet;
        }
    }


    public float CurTotalMajor
    {
        get
        {
            return CurMajorValue + GameData.gameData.CurBet * majorBet;
        }
    }


    public float CurTotalSuper
    {
        get
        {
            return CurSuperValue + GameData.gameData.CurBet * superBet;
        }
    }

    private void AddListeners()
    {
        Messenger.AddListener<float>("GameData_CurBet" ,ChooseCurJackpot);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundStart, () => SetJackPot(GameData.gameData.CurBet));
    }
    private void Awake()
    {
        AddListeners();
    }

    // Use this for initialization
    void Start()
    {
        InitJackPot();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitJackPot()
    {
        // Fields are loaded directly rather than through the setters, so loading does not write
        // the same values back.
        curMinorValue =   PlayerPrefs.GetFloat("JackPotDate" + sceneIndex.ToString() + "CurMinorValue", 0f);
        curMajorValue =   PlayerPrefs.GetFloat("JackPotDate" + sceneIndex.ToString() + "CurMajorValue", 0f);
        curSuperValue =   PlayerPrefs.GetFloat("JackPotDate" + sceneIndex.ToString() + "CurSuperValue", 0f);

        UIJackPot.instance.UpdateJackPot();

    }

    public void ChooseCurJackpot(float arge)
    {
        UIJackPot.instance.UpdateJackPot();
    }
    public void SetJackPot(float arge)
    {
        // Each increment is truncated to a whole number. A bet of 250 adds 2, 7 and 12, and any
        // bet below 100 leaves the minor pool unchanged.
        this.CurMinorValue += (int)(GameData.gameData.CurBet * 0.01f);
        this.CurMajorValue += (int)(GameData.gameData.CurBet * 0.03f);
        this.CurSuperValue += (int)(GameData.gameData.CurBet * 0.05f);
        UIJackPot.instance.UpdateJackPot();

    }

    public void GetJackPotReward(int jackPotNum)
    {
        float curCredits = 0f;
        // Any number below 3 leaves curCredits at 0, yet the win, the form and the refresh still
        // run.
        if(jackPotNum == 3)
        {
            curCredits = CurTotalMinor;
            CurMinorValue = 0;
        }
        if(jackPotNum == 4)
        {
            curCredits = CurTotalMajor;
            CurMajorValue = 0;
        }
        if(jackPotNum >= 5)
        {
            curCredits = CurTotalSuper;
            CurSuperValue = 0;
        }
        GameData.WinCredits(curCredits, false);
        // The payout is also recorded as this spin's win on the level.
        LevelCTL.instance.ASpinWinCredits = curCredits;
        UIJackPot.instance.ShowRewardJackPotForm(curCredits);
        UIJackPot.instance.UpdateJackPot();
    }



}
