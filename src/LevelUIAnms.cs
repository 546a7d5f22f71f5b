/*
 * Plays the level screen's celebration overlays and sounds. InitAnms registers handlers with
 * LevelCTL's state events, so free-spin, bonus, jackpot and round-win overlays appear when those
 * states fire. For a round win, PlayRoundWinAnm compares the win to the current bet and schedules
 * up to three tiers at fixed delays. Each tier checks the shared isPlaying flag when it runs.
 * Tapping the mask calls StopPlay, which clears that flag so any tiers still pending are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIAnms : MonoBehaviour {

	public static LevelUIAnms instance;

	public Image anmMask;
	public GameObject winTextAnm;
    public GameObject coinsAnm;
    public GameObject fiveOfAKindAnm;
    public GameObject bigWinAnm;
	public GameObject megaWinAnm;
	public GameObject superWinAnm;
    public GameObject jackpotWinAnm;
	public GameObject freeSpinAnm;
	public GameObject bonusAnm;

	/// <summary>
	/// Set when a round-win sequence starts and cleared by StopPlay; the delayed tier methods read
	/// it when they fire, not when they are scheduled.
	/// </summary>
	public bool isPlaying;

	void Awake () {
        instance = this;
	}

	void Start () {
        InitAnms();

        // The mask doubles as a tap-to-skip surface, so anmMask needs a Button component.
        anmMask.GetComponent<Button>().onClick.AddListener(StopPlay);

        anmMask.gameObject.SetActive(false);
    }

    void Update () {
		
	}

	void InitAnms(){
        // Hides every overlay before any handler can show one.
        CleanAnm();
        Messenger.AddListener<float,float>("LevelCTL_aSpinWinCreditsStr", OnWinTextAnm);

        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FristFreeSpin, PlayFreeSpinStartAnm);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.OnFreeSpinEnd, OnFreeSpinEnd);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartBonusGame, StartBonusGame);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartJackpotGame, StartJackpotGame);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.PlayRoundWinAnm, PlayRoundWinAnm);
	}
    public void CleanAnm(){
        winTextAnm.SetActive(false);
        coinsAnm.SetActive(false);
        fiveOfAKindAnm.SetActive(false);
        bigWinAnm.SetActive(false);
        megaWinAnm.SetActive(false);
        superWinAnm.SetActive(false);
        jackpotWinAnm.SetActive(false);
        freeSpinAnm.SetActive(false);
        bonusAnm.SetActive(false);
    }
    void OnWinTextAnm(float old,float win){
        if(win>0){
        }
    }

	/// <summary>
	/// Tiers add up rather than replace each other. With a bet of 100 and a win of 2500, the mask
	/// and big win (after 1 s) fire, then mega at 4 s and super at 7.5 s, since 2500 meets 800,
	/// 1000 and 2000.
	/// </summary>
	void PlayRoundWinAnm(){
		float win = LevelCTL.instance.ARoundWinCredits;

		isPlaying = true;
		if(win >= GameData.gameData.CurBet * 8){
			anmMask.gameObject.SetActive(true);
            StartCoroutine(PlayBigWin(1f));
		}
		if(win >= GameData.gameData.CurBet * 10){
			// Invoke looks methods up by name, so renaming PlayMegaWin or PlaySuperWin breaks
			// these calls without a compile error.
			Invoke("PlayMegaWin", 4);
		}
		if(win >= GameData.gameData.CurBet * 20){
			Invoke("PlaySuperWin",7.5f);
		}
	}
    public IEnumerator PlayBigWin(float delayTime){
        yield return new WaitForSeconds(delayTime);
        // Auto spin skips the overlay, sounds and camera shake, though the mask shown by
        // PlayRoundWinAnm stays up until tapped.
        if(isPlaying == true && UISpin.instance.mySpinType != UISpin.SpinType.AutoSpin){
            bigWinAnm.gameObject.SetActive(false);
            // Switching the overlay off and then on re-enables it even if it was already active,
            // so its enable-time playback starts over.
            bigWinAnm.gameObject.SetActive(true);
            Sound.instances.PlayEffect("TBD_sfx_lobby_transition_in_01", 0.7f);
            Sound.instances.PlayEffect("groupfinder-captain_allready", 0.7f);
            Sound.instances.PlayEffect("announcer_nice", 1);
            LevelCTL.instance.PlayShakeGameCam();
        }
    }
	public void PlayMegaWin(){
		if(isPlaying == true && UISpin.instance.mySpinType != UISpin.SpinType.AutoSpin){
            megaWinAnm.gameObject.SetActive(false);
            megaWinAnm.gameObject.SetActive(true);
            Sound.instances.PlayEffect("TBD_sfx_lobby_transition_in_01", 0.7f);
            Sound.instances.PlayEffect("groupfinder-captain_allready", 0.7f);
            Sound.instances.PlayEffect("announcer_great", 1);
            LevelCTL.instance.PlayShakeGameCam();
        }
	}
    public void PlaySuperWin()
    {
        if (isPlaying == true && UISpin.instance.mySpinType != UISpin.SpinType.AutoSpin)
        {
            superWinAnm.gameObject.SetActive(false);
            superWinAnm.gameObject.SetActive(true);
            Sound.instances.PlayEffect("announcer_awesome", 1);
            Sound.instances.PlayEffect("EF_SuperWin", 1);
        }
    }
	public void PlayFreeSpinStartAnm(){
        freeSpinAnm.gameObject.SetActive(false);
        freeSpinAnm.gameObject.SetActive(true);
        Invoke("EndFreeSpinAnm",6);
	}
	void EndFreeSpinAnm(){
        // Unity's null check also catches an overlay destroyed during the 6 s wait.
        if(freeSpinAnm != null)
		    freeSpinAnm.SetActive(false);
	}
	public void StartBonusGame(){
        bonusAnm.gameObject.SetActive(false);
        bonusAnm.gameObject.SetActive(true);
    }
    public void StartJackpotGame()
    {
        jackpotWinAnm.gameObject.SetActive(false);
        jackpotWinAnm.gameObject.SetActive(true);
    }
    public void OnFreeSpinEnd(){
        freeSpinAnm.gameObject.SetActive(false);
    }
	public void StopPlay(){
		isPlaying = false;
		anmMask.gameObject.SetActive(false);
	}
}
