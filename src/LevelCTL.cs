/*
 * Runs a round of spins as a chain of steps. Most steps first look on this object for a component
 * implementing the matching NLevelCTL interface; if one exists, the whole step goes to it, and
 * that component must continue the chain itself. Otherwise the default runs, usually sets a new
 * state and calls the next step. By default a round goes ARoundStart, ASpinStart, SetSpinResult
 * and StartPlaySpinAnm, then waits until OnSpinAnmPlayEnd is called. From there it runs the result
 * check, win animation, bonus, jackpot, comb and StartFreeSpin, which starts another spin or ends
 * the round.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class LevelCTL : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the LevelCTL that woke most recently is the one every caller reaches.
    /// </summary>
    public static LevelCTL instance;
    public SceneEnum.SceneIndex sceneIndex;
    public SpinResult spinResult = new SpinResult();
    public RoundResult roundResult = new RoundResult();
    public GameObject gameCam;
    public AudioClip bgm;
    public AudioClip freeSpinBgm;
    /// <summary>
    /// Messenger event names for the two totals; each broadcast carries the previous and the new
    /// value as floats.
    /// </summary>
    public const string aSpinWinCreditsStr = "LevelCTL_aSpinWinCreditsStr";
    private float aSpinWinCredits;
    public const string aRoundWinCreditsStr = "LevelCTL_aRoundWinCreditsStr";
    private float aRoundWinCredits;

    public float bgVolum = 1;

    public float ASpinWinCredits
    {
        get
        {
            return aSpinWinCredits;
        }

        // Setting the spin win also adds the new value to the round win. Round win 10 plus a spin
        // win set to 5 gives 15, and setting the spin win to 0 leaves the round unchanged. The
        // round event is broadcast before the spin event, and setting the same win twice counts it
        // twice.
        set
        {
            float lastValue = aSpinWinCredits;
            aSpinWinCredits = value;
            ARoundWinCredits += aSpinWinCredits;
            Messenger.Broadcast(aSpinWinCreditsStr, lastValue, aSpinWinCredits);
        }
    }

    public float ARoundWinCredits
    {
        get
        {
            return aRoundWinCredits;
        }

        set
        {
            float lastValue = aRoundWinCredits;
            aRoundWinCredits = value;
            Messenger.Broadcast(aRoundWinCreditsStr, lastValue, aRoundWinCredits);
        }
    }

    void Awake()
    {
        // instance is set before AddAllState so the state listeners exist before any other
        // component's Start can drive the chain.
        instance = this;
        AddAllState();
    }

    // Use this for initialization
    private void Start()
    {
        if(bgm !=null)
        {
            Sound.instances.PlayBg(bgm);
        }
       
        Sound.instances.BgVolume = bgVolum;
        // Runs the probability control twice before the first round.
        for (int i = 0; i < 2; i++)
        {
            ProbtyManager.ProbtyCTL();
        }


    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void AddListeners()
    {
        CollectionSys.instance.AddListeners();
    }



    /// <summary>
    /// Values are listed roughly in the order the default chain reaches them. FreeSpinComb marks a
    /// free spin that awarded extra spins, and no default step calls GetSpinResult.
    /// </summary>
    public enum LevelStateType
    {
        None,
        ARoundStart,
        ASpinStart,
        StartPlaySpinAnm,
        SetSpinResult,
        GetSpinResult,
        OnSpinAnmPlayEnd,
        CheckSpinResult,
        PlaySpinWinAnm,
        OnSpinWinAnmPlayEnd,
        StartSepcailGame,
        OnSpecaillGameEnd,
        StartBonusGame,
        BonusGameEnd,
        StartJackpotGame,
        JackpotGameEnd,
        StartComb,
        OnCombEnd,
        ASpinEnd,
        StartFreeSpin,
        FristFreeSpin,
        OnFreeSpinEnd,
        PlayRoundWinAnm,
        OnRoundWinAnmPlayEnd,
        ARoundEnd,
        FreeSpinComb
    }


    private LevelStateType curStateType;

    /// <summary>
    /// Stores the state and broadcasts the parameterless event "StateType_" plus the state name,
    /// e.g. "StateType_ASpinEnd".
    /// </summary>
    public void SetCurStateType(LevelStateType stateType)
    {
        curStateType = stateType;
        Messenger.Broadcast("StateType_" + stateType.ToString());
    }

    public LevelStateType GetCurStateType()
    {
        return curStateType;
    }

    /// <summary>
    /// Builds the same event name as SetCurStateType, so a callback added for ASpinEnd runs on
    /// every SetCurStateType(ASpinEnd) until RemoveStateType is called with the same callback.
    /// </summary>
    public static void ListenStateType(LevelStateType stateType, Callback callBack)
    {
        Messenger.AddListener("StateType_" + stateType.ToString(), callBack);
    }
    public static void RemoveStateType(LevelStateType stateType, Callback callBack)
    {
        Messenger.RemoveListener("StateType_" + stateType.ToString(), callBack);
    }


    #region ARoundStart
    private NLevelCTL.INone inone;
    private NLevelCTL.IARoundStart iARoundStart;
    /// <summary>
    /// Starts a paid round: it resets the round result and both win totals. If credits cover the
    /// bet, it locks the UI buttons and runs the default start or an IARoundStart component.
    /// Otherwise it opens the shop, returns to None and leaves the buttons usable.
    /// </summary>
    public void ARoundStart()
    {
        roundResult = new RoundResult();
        ASpinWinCredits = 0;
        ARoundWinCredits = 0;
        if (GameData.gameData.TotalCredits < GameData.gameData.CurBet)
        {
            UIShop.ShowForm();
            SetCurStateType(LevelStateType.None);
            LevelUIButtons.instance.myCanvasGroup.interactable = true;
            UISpin.instance.SetNormal();
        }
        else
        {
            LevelUIButtons.instance.myCanvasGroup.interactable = false;
            // The default path deducts the bet only after UniARoundStart, which never charges
            // credits. An IARoundStart override that reuses UniARoundStart must therefore deduct
            // the bet and call ASpinStart itself.
            if (GetComponent<NLevelCTL.IARoundStart>() == null)
            {
                UniARoundStart();

                if (GameData.gameData.TotalCredits >= GameData.gameData.CurBet)
                {
                    GameData.CostCredits(GameData.gameData.CurBet);
                    ASpinStart();
                }
            }
            else
            {
                GetComponent<NLevelCTL.IARoundStart>().ARoundStart();
            }
        }
    }
    /// <summary>
    /// With enough credits, adds the bet to the piggy bank and to experience and sets ARoundStart.
    /// Otherwise it falls back to None, unlocks the buttons and opens the shop.
    /// </summary>
    public void UniARoundStart()
    {
        if (GameData.gameData.TotalCredits >= GameData.gameData.CurBet)
        {
            PiggyBankData.AddCredits(GameData.gameData.CurBet);
            SetCurStateType(LevelStateType.ARoundStart);
            GameData.gameData.AddCurExp(GameData.gameData.CurBet);
        }
        else
        {
            SetCurStateType(LevelStateType.None);
            LevelUIButtons.instance.myCanvasGroup.interactable = true;
            UIShop.ShowForm();
        }
    }
    #endregion

    #region ASpinStart
    private NLevelCTL.IASpinStart iASpinStart;
    /// <summary>
    /// Starts one spin, paid or free. It creates a new SpinResult, resets the spin win and consumes
    /// one free spin before the reels run. For example, after the free-spin choice sets
    /// nextFreeSpinTimes to 10, the first free spin leaves 9, which StartFreeSpin later reads as
    /// the spins still to come.
    /// </summary>
    public void ASpinStart()
    {
        

        Sound.instances.PlayEffect("holographic_map_click", 1);
        Sound.instances.PlayEffect("TBD_sfx_lobby_transition_in_01", 1);


        spinResult = new SpinResult();
        ASpinWinCredits = 0;
        roundResult.nextFreeSpinTimes -= 1;

        if (GetComponent<NLevelCTL.IASpinStart>() == null)
        {
            UniASpinStart();
            SetSpinResult();
        }
        else
        {
            GetComponent<NLevelCTL.IASpinStart>().ASpinStart();
        }
    }

    public void UniASpinStart()
    {
        SetCurStateType(LevelStateType.ASpinStart);
    }
    #endregion

    #region SetSpinResult
    private NLevelCTL.IStartPlaySpinAnm iStartPlaySpinAnm;
    private NLevelCTL.ISetSpinResult iSetSpinResult;
    private NLevelCTL.IGetSpinResult iGetSpinResult;
    private NLevelCTL.IOnSpinAnmPlayEnd iOnSpinAnmPlayEnd;
    private NLevelCTL.ICheckSpinResult iCheckSpinResult;
    private NLevelCTL.IPlaySpinWinAnm iPlaySpinWinAnm;
    private NLevelCTL.IOnSpinWinAnmPlayEnd iOnSpinWinAnmPlayEnd;
    private NLevelCTL.IStartSepcailGame iStartSepcailGame;
    private NLevelCTL.IOnSpecaillGameEnd iOnSpecaillGameEnd;
    private NLevelCTL.IStartBonusGame iStartBonusGame;
    private NLevelCTL.IBonusGameEnd iBonusGameEnd;
    private NLevelCTL.IStartJackpotGame iStartJackpotGame;
    private NLevelCTL.IJackpotGameEnd iJackpotGameEnd;
    private NLevelCTL.IStartComb iStartComb;
    private NLevelCTL.IOnCombEnd iOnCombEnd;
    private NLevelCTL.IASpinEnd iASpinEnd;
    private NLevelCTL.IStartFreeSpin iStartFreeSpin;
    private NLevelCTL.IOnFreeSpinEnd iOnFreeSpinEnd;
    private NLevelCTL.IPlayRoundWinAnm iPlayRoundWinAnm;
    private NLevelCTL.IOnRoundWinAnmPlayEnd iOnRoundWinAnmPlayEnd;
    private NLevelCTL.IARoundEnd iARoundEnd;
    /// <summary>
    /// The default fills spinResult by choosing card types and then setting the result, and goes
    /// straight on to the reel animation.
    /// </summary>
    public void SetSpinResult()
    {
        if (GetComponent<NLevelCTL.ISetSpinResult>() == null)
        {
            UniSetSpinResult();
            StartPlaySpinAnm();
        }
        else
        {
            GetComponent<NLevelCTL.ISetSpinResult>().SetSpinResult();
        }
    }

    public void UniSetSpinResult()
    {
        SetCurStateType(LevelStateType.SetSpinResult);

        spinResult.SetAllChooseType();
        spinResult.SetResult();
    }
    #endregion

    #region StartPlaySpinAnm
    /// <summary>
    /// The default only sets the StartPlaySpinAnm state and stops; the chain resumes only when
    /// OnSpinAnmPlayEnd is called.
    /// </summary>
    public void StartPlaySpinAnm()
    {
        if (GetComponent<NLevelCTL.IStartPlaySpinAnm>() == null)
        {
            UniStartPlaySpinAnm();
        }
        else
        {
            GetComponent<NLevelCTL.IStartPlaySpinAnm>().StartPlaySpinAnm();
        }
    }

    public void UniStartPlaySpinAnm()
    {
        SetCurStateType(LevelStateType.StartPlaySpinAnm);
    }
    #endregion

    #region GetSpinResult
    public void GetSpinResult()
    {
        if (GetComponent<NLevelCTL.IGetSpinResult>() == null)
        {
            UniGetSpinResult();
        }
        else
        {
            GetComponent<NLevelCTL.IGetSpinResult>().GetSpinResult();
        }
    }

    public void UniGetSpinResult()
    {
        SetCurStateType(LevelStateType.GetSpinResult);
    }
    #endregion

    #region OnSpinAnmPlayEnd
    /// <summary>
    /// Resumption point after the reel animation; the default continues to CheckSpinResult and from
    /// there to PlaySpinWinAnm.
    /// </summary>
    public void OnSpinAnmPlayEnd()
    {
        if (GetComponent<NLevelCTL.IOnSpinAnmPlayEnd>() == null)
        {
            UniOnSpinAnmPlayEnd();
            CheckSpinResult();
        }
        else
        {
            GetComponent<NLevelCTL.IOnSpinAnmPlayEnd>().OnSpinAnmPlayEnd();
        }
    }

    public void UniOnSpinAnmPlayEnd()
    {
        SetCurStateType(LevelStateType.OnSpinAnmPlayEnd);
    }
    #endregion

    #region CheckSpinResult
    public void CheckSpinResult()
    {
        if (GetComponent<NLevelCTL.ICheckSpinResult>() == null)
        {
            UniCheckSpinResult();
            PlaySpinWinAnm();
        }
        else
        {
            GetComponent<NLevelCTL.ICheckSpinResult>().CheckSpinResult();
        }
    }
    public void UniCheckSpinResult()
    {
        SetCurStateType(LevelStateType.CheckSpinResult);

        spinResult = new SpinResult();
        spinResult.CheckResult();
        spinResult.CountWinCredits();
        roundResult.SetRoundData(spinResult);
    }
    #endregion

    #region PlaySpinWinAnm
    public void PlaySpinWinAnm()
    {
        if (GetComponent<NLevelCTL.IPlaySpinWinAnm>() == null)
        {
            UniPlaySpinWinAnm();
        }
        else
        {
            GetComponent<NLevelCTL.IPlaySpinWinAnm>().PlaySpinWinAnm();
        }
    }

    public void UniPlaySpinWinAnm()
    {
        // winRa is the spin win as a multiple of the bet. Above 7.96 plays the celebration sound,
        // above 3.96 the jackpot sound, above 0.01 the five-of-a-kind sound, and a zero win plays
        // none.
        float winRa = spinResult.normalWinCredits / GameData.gameData.CurBet;
        if (winRa > 7.96f)
        {
            Sound.instances.PlayEffect("unlockcelebration",1);
        }
        else if (winRa > 3.96f)
        {
            Sound.instances.PlayEffect("EF_JackpotWin",1);
        }
        else if(winRa > 0.01f)
        {
            Sound.instances.PlayEffect("EF_FiveOfKind", 1);
        }

        SetCurStateType(LevelStateType.PlaySpinWinAnm);


        // The setter adds this win to ARoundWinCredits, so the default chain grows the round total
        // here once per spin.
        ASpinWinCredits = spinResult.normalWinCredits;
        GameData.WinCredits(spinResult.normalWinCredits, false);

        // Allows half a second per bet multiple, capped at 6, plus 2 when it reaches 2, and at
        // least 1.2 s for any win. A 1x win gives 1.2 s, 3x gives 1.5 s, 6x gives 3 + 2 = 5 s, and
        // a zero win continues at once.
        float winAnmTime = Mathf.Min(spinResult.normalWinCredits/GameData.gameData.CurBet * 0.5f,6);
        if (winAnmTime>=2)
        {
            winAnmTime +=2;
        }
        if (spinResult.normalWinCredits>0)
        {
            winAnmTime = Mathf.Max(1.2f,winAnmTime);
        }
        // Wins under 8x continue after winAnmTime. Wins of 8x or more open BigWinAnm after 1 s and
        // continue only from its completion callback, which also refreshes the shown round win.
        if (spinResult.normalWinCredits / GameData.gameData.CurBet < 8)
        {
            Invoke(() => OnSpinWinAnmPlayEnd(), winAnmTime);
        }
        else
        {
            Invoke(() =>
            {
                var winAnm = LoadPrefab.LoadUI<BigWinAnm>("BigWinAnm", UIComForms.instance.transform);
                winAnm.Play(spinResult.normalWinCredits, () =>
                {
                    LevelUIButtons.instance.winCreditsText.text = ARoundWinCredits.ToString("n2");
                    LevelCTL.instance.OnSpinWinAnmPlayEnd();
                });
            }, 1f);
        }
    }
    #endregion

    #region OnSpinWinAnmPlayEnd
    public void OnSpinWinAnmPlayEnd()
    {
        if (GetComponent<NLevelCTL.IOnSpinWinAnmPlayEnd>() == null)
        {
            UniOnSpinWinAnmPlayEnd();
        }
        else
        {
            GetComponent<NLevelCTL.IOnSpinWinAnmPlayEnd>().OnSpinWinAnmPlayEnd();
        }
    }

    /// <summary>
    /// Sets the state and moves on to the bonus check.
    /// </summary>
    public void UniOnSpinWinAnmPlayEnd()
    {
        SetCurStateType(LevelStateType.OnSpinWinAnmPlayEnd);


        StartBonusGame();
    }
    #endregion

    #region StartBonusGame
    /// <summary>
    /// Three or more bonus cards set StartBonusGame and, after 5 s, load and start the
    /// Bonus_Baoxiang mini game. Nothing here calls BonusGameEnd on that path, so the chain resumes
    /// only when BonusGameEnd is called. Fewer cards skip straight to BonusGameEnd.
    /// </summary>
    public  void  StartBonusGame()
    {
        if (GetComponent<NLevelCTL.IStartBonusGame>() == null)
        {
            if (spinResult.BonusCardNum>=3)
            {
                SetCurStateType(LevelStateType.StartBonusGame);
                Invoke(()=> 
                {
                    MiniGameManeger.LoadComMiniGame("Bonus_Baoxiang");
                    QuickBonus_BaoXiang.instance.StartPlay();
                },5f);
            }
            else
            {
                BonusGameEnd();
            }
        }
        else
        {
            GetComponent<NLevelCTL.IStartBonusGame>().StartBonusGame();
        }
    }
    #endregion

    #region BonusGameEnd
    public  void BonusGameEnd()
    {
        if (GetComponent<NLevelCTL.IBonusGameEnd>() == null)
        {
            SetCurStateType(LevelStateType.BonusGameEnd);
            StartJackpotGame();
        }
        else
        {
            GetComponent<NLevelCTL.IBonusGameEnd>().BonusGameEnd();
        }
    }
    #endregion

    #region StartJackpotGame
    public  void StartJackpotGame()
    {
        if (GetComponent<NLevelCTL.IStartJackpotGame>() == null)
        {
            // Uses the same three-card threshold as the bonus, counted on JackpotCardNum.
            if (spinResult.JackpotCardNum >= 3)
            {
                SetCurStateType(LevelStateType.StartJackpotGame);
                // A machine with JackPotDate pays through its reward form, whose collect ends the
                // jackpot game; without it the state is shown for 5 s and the chain continues.
                if (GetComponent<JackPotDate>() == null)
                {
                    // This string form is MonoBehaviour.Invoke by method name, not this class's
                    // Invoke(UnityAction, float), so renaming JackpotGameEnd would break it
                    // without a compile error.
                    Invoke("JackpotGameEnd", 5f);
                }
                else
                {
                    GetComponent<JackPotDate>().GetJackPotReward(spinResult.JackpotCardNum);
                }
            }
            else
            {
                JackpotGameEnd();
            }
        }
        else
        {
            GetComponent<NLevelCTL.IStartJackpotGame>().StartJackpotGame();
        }
    }
    #endregion

    #region JackpotGameEnd
    public  void JackpotGameEnd()
    {
        if (GetComponent<NLevelCTL.IJackpotGameEnd>() == null)
        {
            SetCurStateType(LevelStateType.JackpotGameEnd);
            StartComb();
        }
        else
        {
            GetComponent<NLevelCTL.IJackpotGameEnd>().JackpotGameEnd();
        }
    }
    #endregion

    #region StartComb
    /// <summary>
    /// The default passes straight through to OnCombEnd, which passes to ASpinEnd. The default path
    /// broadcasts neither the StartComb nor the OnCombEnd state.
    /// </summary>
    public  void StartComb()
    {
        if (GetComponent<NLevelCTL.IStartComb>() == null)
        {
            OnCombEnd();
        }
        else
        {
            GetComponent<NLevelCTL.IStartComb>().StartComb();
        }
    }
    #endregion

    #region OnCombEnd
    public  void OnCombEnd()
    {
        if (GetComponent<NLevelCTL.IOnCombEnd>() == null)
        {
            ASpinEnd();
        }
        else
        {
            GetComponent<NLevelCTL.IOnCombEnd>().OnCombEnd();
        }
    }
    #endregion

    #region ASpinEnd
    /// <summary>
    /// Sets ASpinEnd, then decides whether free spins continue.
    /// </summary>
    public  void ASpinEnd()
    {
        if (GetComponent<NLevelCTL.IASpinEnd>() == null)
        {
            SetCurStateType(LevelStateType.ASpinEnd);
            StartFreeSpin();
        }
        else
        {
            GetComponent<NLevelCTL.IASpinEnd>().ASpinEnd();
        }
    }
    #endregion

    #region StartFreeSpin
    /// <summary>
    /// Branches on the spins left after ASpinStart's decrement. With none left it goes to
    /// OnFreeSpinEnd and the round closes. A round not yet in free-spin mode enters it through
    /// FristFreeSpin. Otherwise a qualifying spin adds extra spins, and any other spin schedules
    /// the next ASpinStart after 1 s.
    /// </summary>
    public  void StartFreeSpin()
    {
        if (GetComponent<NLevelCTL.IStartFreeSpin>() == null)
        {
            SetCurStateType(LevelStateType.StartFreeSpin);
            
            if (roundResult.nextFreeSpinTimes>0)
            {
                if (!roundResult.isFreeSpinStart)
                {
                    FristFreeSpin();
                }
                else if(CardData.instance.combFreeSpinTimes>0&roundResult.FreeSpinCardNum>= CardData.instance.combFreeSpinNum)
                {
                    roundResult.totalFreeSpins += CardData.instance.combFreeSpinTimes;
                    roundResult.nextFreeSpinTimes += CardData.instance.combFreeSpinTimes;
                    SetCurStateType(LevelStateType.FreeSpinComb);
                }
                else
                {
                    // More than 10 spins left plays a click; 10 or fewer play a countdown tick.
                    if (roundResult.nextFreeSpinTimes >10)
                    {
                        Sound.instances.PlayEffect("global-dropdown_click", 1);
                    }
                    else
                    {
                        Sound.instances.PlayEffect("TBD_sfx_countdown_single_tick_01", 1);
                    }
                    Invoke("ASpinStart", 1f);
                }
                
            }
            else
            {
                OnFreeSpinEnd();
            }
        }else
        {
            GetComponent<NLevelCTL.IStartFreeSpin>().StartFreeSpin();
        }
    }
    #endregion

    #region FristFreeSpin
    /// <summary>
    /// Marks the round as in free spins so later StartFreeSpin calls skip this step. It switches
    /// the FreeSpin card's choose probability to its free-spin value until OnFreeSpinEnd restores
    /// it, and plays freeSpinBgm or, when unset, the "FreeSpin" string overload.
    /// </summary>
    public void FristFreeSpin()
    {
        if (GetComponent<NLevelCTL.IFristFreeSpin>() == null)
        {
            roundResult.isFreeSpinStart = true;
            CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseProbty = CardData.instance.freeSpiningFreeSpinProbty;

            SetCurStateType(LevelStateType.FristFreeSpin);

            if (freeSpinBgm == null)
            {
                Sound.instances.PlayBg("FreeSpin");
            }
            else
            {
                Sound.instances.PlayBg(freeSpinBgm);
            }

            // Without an IFristFreeSpinSpecail component, the tip counts are set now, the tips
            // appear at 1.7 s and the first free spin starts at 4 s. With one, that component must
            // start the spins itself.
            if (GetComponent<NLevelCTL.IFristFreeSpinSpecail>() == null)
            {
                Invoke(() => 
                {
                    UISpin.instance.freeSpinTips.gameObject.SetActive(true);
                }, 1.7f);
                UISpin.instance.SetFSTipsTimes(roundResult.totalFreeSpins, roundResult.nextFreeSpinTimes);
                Invoke("ASpinStart", 4f);
            }
            else
            {
                FristFreeSpinSpecail();
            }
        }else
        {
            GetComponent<NLevelCTL.IFristFreeSpin>().FristFreeSpin();
        }
    }
    #endregion

    #region FristFreeSpinSpecail
    /// <summary>
    /// Expects an IFristFreeSpinSpecail component on this object; FristFreeSpin calls this only
    /// after finding one.
    /// </summary>
    public void FristFreeSpinSpecail()
    {
        GetComponent<NLevelCTL.IFristFreeSpinSpecail>().FristFreeSpinSpecail();
    }
    #endregion

    #region OnFreeSpinEnd
    public void OnFreeSpinEnd()
    {
        if(GetComponent<NLevelCTL.IOnFreeSpinEnd>() == null)
        {
            UniOnFreeSpinEnd();
        }
        else
        {
            GetComponent<NLevelCTL.IOnFreeSpinEnd>().OnFreeSpinEnd();
        }
    }

    /// <summary>
    /// Reached by default whenever StartFreeSpin finds no spins left. It restores the normal
    /// FreeSpin probability and main music before the round win animation.
    /// </summary>
    public void UniOnFreeSpinEnd()
    {
        CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseProbty = CardData.instance.normalFreeSpinProbty;

        Sound.instances.PlayBg(bgm);
        SetCurStateType(LevelStateType.OnFreeSpinEnd);

        PlayRoundWinAnm();
    }
    #endregion

    #region PlayRoundWinAnm
    /// <summary>
    /// The default waits 0.5 s, then calls OnRoundWinAnmPlayEnd by name.
    /// </summary>
    public void PlayRoundWinAnm()
    {
        if (GetComponent<NLevelCTL.IPlayRoundWinAnm>() == null)
        {
            SetCurStateType(LevelStateType.PlayRoundWinAnm);

            Invoke("OnRoundWinAnmPlayEnd", 0.5f);
        }
        else
        {
            GetComponent<NLevelCTL.IPlayRoundWinAnm>().PlayRoundWinAnm();
        }
    }
    #endregion

    #region OnRoundWinAnmPlayEnd()
    public void OnRoundWinAnmPlayEnd()
    {
        if (GetComponent<NLevelCTL.IOnRoundWinAnmPlayEnd>() == null)
        {
            SetCurStateType(LevelStateType.OnRoundWinAnmPlayEnd);
            ARoundEnd();
        }
        else
        {
            GetComponent<NLevelCTL.IOnRoundWinAnmPlayEnd>().OnRoundWinAnmPlayEnd();
        }
    }
    #endregion
    #region ARoundEnd
    /// <summary>
    /// Unlocks the buttons that ARoundStart locked, broadcasts ARoundEnd and then returns to None.
    /// </summary>
    public void ARoundEnd()
    {
        if (GetComponent<NLevelCTL.IARoundEnd>() == null)
        {
            LevelUIButtons.instance.myCanvasGroup.interactable = true;
            SetCurStateType(LevelStateType.ARoundEnd);
            ARoundNone();
        }
        else
        {
            GetComponent<NLevelCTL.IARoundEnd>().ARoundEnd();
        }
    }
    #endregion

    #region ARoundNone
    /// <summary>
    /// Marks the controller idle between rounds.
    /// </summary>
    public void ARoundNone()
    {
        SetCurStateType(LevelStateType.None);
    }
    #endregion

    #region EffectieandAnmCTL
    public void PlayShakeGameCam()
    {
        gameCam.GetComponent<AnmShake>().PlayShake();
    }
    #endregion

    /// <summary>
    /// Attaches the empty LogState to every state, so every "StateType_" event has at least one
    /// listener from Awake on.
    /// </summary>
    public void AddAllState()
    {
        foreach (var item in Enum.GetValues(typeof(LevelStateType)))
        {
            LevelCTL.ListenStateType((LevelCTL.LevelStateType)item,LogState);
        }
    }

    private void LogState()
    {
    }

    #region YieldAndInvoke
    /// <summary>
    /// Runs act after delayTime seconds on a coroutine of this component; it is dropped if this
    /// GameObject is deactivated or destroyed first.
    /// </summary>
    public IEnumerator DelayAMethod(UnityAction act,float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        act();
    }

    public void Invoke(UnityAction act,float delayTime)
    {
        StartCoroutine(DelayAMethod(act,delayTime));
    }
    #endregion
}
