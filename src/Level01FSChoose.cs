/*
 * Lets the player pick a free-spin package from a panel of buttons. A click sets the wild
 * multipliers and their chances on LevelCTL01 along with a spin count, writes that count into the
 * round result and schedules the first free spin. The first pick removes every button listener, so
 * only one click counts each time the panel is enabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Level01FSChoose:MonoBehaviour {
	//public
	public GameObject chooseButtonsParent;
	public GameObject chooseAnm;
	//private
	private LevelCTL01 levelCtl01;

	List<Button> fsButtons = new List<Button> ();
	private void OnEnable()
	{
		transform.SetParent (UIComForms.instance.transform);
		levelCtl01 = LevelCTL.instance.GetComponent<LevelCTL01> ();
		fsButtons.Clear ();
		fsButtons.AddRange (chooseButtonsParent.GetComponentsInChildren<Button> ());
		int btnCount = chooseButtonsParent.GetComponentsInChildren<Button> ().Length;
		for (int i = 0; i < btnCount; i++) {
			// j copies i so each lambda captures its own index; capturing the shared loop variable
			// would leave every click reading btnCount and indexing past the list.
			int j = i;
			fsButtons [j].onClick.AddListener (() =>
			{
				string btnName = fsButtons[j].name;
				ChooseAFreeSpin (btnName);
				PlayChooseAnm (fsButtons[j].transform);
			});
		}
		// In test mode the first button is chosen without a click and without the choose
		// animation.
		if (GameManager.instance.testMode) {
			ChooseAFreeSpin (fsButtons [0].name);
		}		
	}
	/// <summary>
	/// 选择freespin事件
	/// </summary>
	private  void ChooseAFreeSpin(string btnName)
	{
		//移除所有监听事件
		fsButtons.ForEach(btn => btn.onClick.RemoveAllListeners());

		int time = 25;
		Sound.instances.PlayEffect("audio_ui_confirm", 1);

		// Fewer spins carry larger multipliers. For example, "100" gives 3 spins with a single
		// x100 at 0.35, while any name not listed falls to default: x1 or x2 over 30 spins.
		switch (btnName)
		{
			case "100":
				levelCtl01.wildBets = new[] {100};
				levelCtl01.wildBetsProbty = new[] {0.35f};
				time = 3;
				break;
			case "50":
				levelCtl01.wildBets = new[] {30, 50};
				levelCtl01.wildBetsProbty = new[] {0.35f, 0.35f};
				time = 6;
				break;
			case "20":
				levelCtl01.wildBets = new[] {15, 20};
				levelCtl01.wildBetsProbty = new[] {0.35f, 0.35f};
				time = 10;
				break;
			case "10":
				levelCtl01.wildBets = new[] {8, 10};
				levelCtl01.wildBetsProbty = new[] {0.35f, 0.2f};
				time = 15;
				break;
			case "5":
				levelCtl01.wildBets = new[] {3, 5};
				levelCtl01.wildBetsProbty = new[] {0.35f, 0.2f};
				time = 23;
				break;
			default:
				levelCtl01.wildBets = new[] {1, 2};
				levelCtl01.wildBetsProbty = new[] {0.5f, 0.2f};
				time = 30;
				break;
		}

		OnChoosed(time);
	}
	//选择Freespin动画
	private void PlayChooseAnm(Transform pos)
	{
		pos.DOScale(1.1f, 0.6f).SetEase(Ease.OutBack);
		chooseAnm.transform.position = pos.position;
		chooseAnm.gameObject.SetActive(false);
		chooseAnm.gameObject.SetActive(true);
	}
	public void OnChoosed(int freeSpinTimes)
	{
		LevelCTL.instance.roundResult.totalFreeSpins = freeSpinTimes;
		LevelCTL.instance.roundResult.nextFreeSpinTimes = freeSpinTimes;
		// Both delays run on LevelCTL's coroutines, so they still fire after this panel
		// deactivates itself. The panel hides and the tips appear at 1.5 s, and the first free
		// spin starts at 2 s, where ASpinStart consumes one of the spins just set.
		LevelCTL.instance.Invoke(() =>
		{
			gameObject.SetActive(false);
			UISpin.instance.freeSpinTips.gameObject.SetActive(true);
			UISpin.instance.SetFSTipsTimes(freeSpinTimes,freeSpinTimes);
		},1.5f);
		LevelCTL.instance.Invoke(LevelCTL.instance.ASpinStart, 2f);

	}
}
