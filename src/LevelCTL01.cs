/*
 * Customizes the level controller for a machine with wild multipliers. As the ISetSpinResult
 * override it fills the spin and rolls a multiplier. As the ICheckSpinResult override it applies
 * that multiplier to winning lines that contain a Wild and shows it. It also routes the first free
 * spin to the free-spin choice panel. The free-spin choice replaces wildBets and wildBetsProbty,
 * and OnFreeSpinEnd restores the defaults.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelCTL01 : MonoBehaviour,NLevelCTL.ISetSpinResult,NLevelCTL.ICheckSpinResult,NLevelCTL.IFristFreeSpinSpecail,NLevelCTL.IOnFreeSpinEnd,NProbty.IWinProbtyCTL
{
	//public
	[HideInInspector]
	public int[] defwildBets = {1, 2, 3, 5, 8, 10, 15, 20, 30, 50, 100};
	[HideInInspector]
	public float[] defwildBetsProbty = {0, 0.5f, 0.333333343f, 0.2f, 0.125f, 0.1f, 0.0666666701f, 0.05f, 0.0333333351f, 0.02f, 0.01f};

	public Text curWildBetText;
	public GameObject wildBetAnm;

	public GameObject chooseFreeSpinUI;

	public Button onOffMusicShow;

	[HideInInspector]
	public int[] wildBets;
	[HideInInspector]
	public float[] wildBetsProbty;
	//private
	private int curWildBet = 1;
	public float wildBetProbty = 0.3f;
	private LevelCTL myLevelCtl;
	private SpinResult spinResult;
	//控制Wild出现会倍数
	private bool isBetWin;

	private bool isMusicShowOn = true;

	void Start ()
	{
		myLevelCtl = LevelCTL.instance;
		wildBets = defwildBets;
		wildBetsProbty = defwildBetsProbty;

		onOffMusicShow.onClick.AddListener (OnOffMusicShow);
		// Flips the true default once, so the music spectrum starts hidden and each button press
		// toggles it.
		OnOffMusicShow ();
		
	}

	void Update () {

	}

	/// <summary>
	/// 选择wild的倍率
	/// </summary>
	private void SetWildBet()
	{       
		curWildBet = 1;
		isBetWin = false;
		int probtyLength = wildBets.Length;
		// wildBetProbty gates any multiplier at all. Each entry whose Probty() check passes then
		// overwrites curWildBet, so the last passing entry wins: if x2 and x3 both pass, x3 stays.
		// With the defaults, x1's chance is 0.
		if (wildBetProbty.Probty ())
		{
			curWildBet = 1;
			for (int i = 0; i < probtyLength; i++)
			{
				if (wildBetsProbty[i].Probty())
				{
					curWildBet = wildBets[i];
				}
			}
		}
	}
	/// <summary>
	/// 判断是否中奖
	/// </summary>
	private void CheckWildBet()
	{
		// Only multipliers above 1 apply; every winning line containing a Wild gets it as
		// lineValueBet. The win is recounted either way.
		if (spinResult.isWin && curWildBet>1)
		{
			foreach (var item in spinResult.winningLines)
			{
				if (item.IsContainTypeInWinLine(ACardProb.CardType.Wild))
				{
					item.lineValueBet = curWildBet;
					isBetWin = true;
				}
			}
		}
		spinResult.CountWinCredits();
	}
	/// <summary>
	/// WILD显示的倍数
	/// </summary>
	private void ShowBet()
	{
		if (isBetWin)
		{
			curWildBetText.text = "X" + curWildBet.ToString();
			curWildBetText.gameObject.SetActive(false);
			curWildBetText.gameObject.SetActive(true);
			wildBetAnm.SetActive(false);
			wildBetAnm.SetActive(true);
		}
	}

	#region 重写三个方法
	public void SetSpinResult()
	{
		wildBetAnm.SetActive(false);
		LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.SetSpinResult);

		spinResult = LevelCTL.instance.spinResult;
		spinResult.SetAllChooseType();
		spinResult.SetResult();
		// The multiplier is rolled before the reels animate, from whichever table is current.
		SetWildBet();
		myLevelCtl.StartPlaySpinAnm();
	}

	public void CheckSpinResult()
	{
		LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.CheckSpinResult);
		spinResult.CheckResult();
		CheckWildBet();
		LevelCTL.instance.roundResult.SetRoundData(spinResult);
		ShowBet();
		// A shown multiplier delays the win animation by 1 s so its animation plays first.
		if (isBetWin)
		{
			LevelCTL.instance.Invoke(LevelCTL.instance.PlaySpinWinAnm,1);
		}else
		{
			LevelCTL.instance.PlaySpinWinAnm();
		}
	}

	public void FristFreeSpinSpecail()
	{
		//进入freespin选择界面
		Invoke("UniFristFreeSpinSpecail", 4);
	}
	private void UniFristFreeSpinSpecail()
	{
		chooseFreeSpinUI.gameObject.SetActive(true);
	}


	/// <summary>
	/// Repeats the default free-spin end and also restores the default multiplier tables that the
	/// free-spin choice replaced.
	/// </summary>
	public void OnFreeSpinEnd()
	{
		CardData.instance.allCardProbInfo[ACardProb.CardType.FreeSpin].cardChooseProbty = CardData.instance.normalFreeSpinProbty;
		Sound.instances.PlayBg(LevelCTL.instance.bgm);
		LevelCTL.instance.SetCurStateType(LevelCTL.LevelStateType.OnFreeSpinEnd);
		wildBets = defwildBets;
		wildBetsProbty = defwildBetsProbty;
		LevelCTL.instance.PlayRoundWinAnm();
	}
	#endregion

	/// <summary>
	/// Raises wildBetProbty by 10% up to 0.8, e.g. 0.3 to 0.33 to 0.363. SubWinProbty lowers it by
	/// 10% but not below 0.3, so from 0.3 it stays at 0.3.
	/// </summary>
	public void AddWinProbty()
	{
		wildBetProbty = wildBetProbty * 1.1f;
		wildBetProbty = Math.Min(0.8f, wildBetProbty);
		ProbtyManager.UniAddWinProbty();
	}

	public void SubWinProbty()
	{
		wildBetProbty = wildBetProbty * 0.9f;
		wildBetProbty = Math.Max(0.3f, wildBetProbty);
		ProbtyManager.UniSubWInProbty();
	}

	public void OnOffMusicShow()
	{
		isMusicShowOn = !isMusicShowOn;
		AudioSpectrue.instance.gameObject.SetActive(isMusicShowOn);
	}
}
