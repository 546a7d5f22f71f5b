/*
 * Level-up popup that grants a credit reward on Start, animates the credit counter and coins after
 * 1 s, and slides away after 6 s before destroying itself. If the new level unlocks a scene other
 * than Level01, it also shows an unlock panel whose button loads that scene. If a round starts
 * while the popup is open, that button is disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpForm : MonoBehaviour {

	public static LevelUpForm instance;

	public GameObject levelForm;
	public Text curLevelText;
	public Text rewardTips;

	public GameObject unLockLevelForm;
	public Image unLockLevelLogo;
    public Button goMachineButton;

	void Awake() {
		instance = this;
        AddListeners();
    }
    void AddListeners(){
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundStart, AroundStart);
    }
    void AroundStart(){
        // Unsubscribes first, so the handler runs at most once per popup.
        LevelCTL.RemoveStateType(LevelCTL.LevelStateType.ARoundStart, AroundStart);
        goMachineButton.enabled = false;
    }
	void Start () {
		ShowForm();
	}

	public void ShowForm(){
		// Places both panels below the top-right anchor, with the unlock panel 160 units under the
		// level panel.
		levelForm.transform.position = UIComForms.instance.topRight.position - new Vector3(192,200);
        unLockLevelForm.transform.position = UIComForms.instance.topRight.position - new Vector3(192, 360);

        Sound.instances.PlayEffect("splash_screen_congratulations");
		levelForm.SetActive(true);

		curLevelText.text = "LEVEL " + GameData.gameData.CurLevel.ToString();
		// The reward scales with level and VIP bonus: level 5 with a levelUpBonusBet of 2 grants 5
		// × 200 × 2 = 2000 credits.
		float credits = GameData.gameData.CurLevel * 200 * VipData.Instance.GetCurVipInfo().levelUpBonusBet;
		GameData.GetCredits(credits);
		rewardTips.text = "You get " + credits.ToString("n2") + " Credits";
		LevelCTL.instance.Invoke(()=>{
			LevelUIButtons.instance.PlayTotalCreditsAnm(3);
			AnmCoin.instance.ShowCoinAnm(rewardTips.transform, LevelUIButtons.instance.totalCreditsText.transform, 30, 3);
		},1);

		Invoke("CloseForm",6);

        var index = LevelUnLockData.Instance.GetUnlockSceneWithValue(GameData.gameData.CurLevel);
        if(index != SceneEnum.SceneIndex.Level01){
            unLockLevelLogo.sprite = GameComImg.instance.LoadLevelIcon(index);
            ShowUnLockLevelForm();
            goMachineButton.onClick.AddListener(() => {
                GameManager.instance.LoadLevel(index);
                Destroy(this.gameObject);
            });
        }
	}
	public void CloseForm(){
		levelForm.transform.DOLocalMoveX(1000,0.6f).SetEase(Ease.InBack).OnComplete(()=>{
			Destroy(this.gameObject);
            // Also unsubscribes here, in case no round started while the popup was open.
            LevelCTL.RemoveStateType(LevelCTL.LevelStateType.ARoundStart, AroundStart);
        });
	}

	public void ShowUnLockLevelForm(){
		unLockLevelForm.SetActive(true);
		Invoke("CloseUnlockForm",5);
	}
	public void CloseUnlockForm(){
		unLockLevelForm.transform.DOLocalMoveX(1000,0.6f).SetEase(Ease.InBack).OnComplete(()=>{
		});
	}
}
