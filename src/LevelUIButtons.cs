/*
 * Runs the level screen's bars: navigation buttons, the credit, level, experience and bet
 * readouts, the round-win counter and the button that sends a round win to LuckyCards. Each
 * readout is filled once from GameData in InitUI and then kept current by Messenger listeners
 * named after GameData fields or by LevelCTL state events. Bet buttons only change
 * GameData.gameData.CurBetID, and the text and button states refresh when the "GameData_CurBetID"
 * message arrives. lastTotalcredits holds the credit value last shown, so the total counter
 * animates from that value.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIButtons : MonoBehaviour {

	public static LevelUIButtons instance;

    public CanvasGroup myCanvasGroup;

	public Button lobbyButton;
	public Button mainMenuButton;
	public Button piggyBankButton;
    public Text totalCreditsText;
	public Button buyCreditsButton;

	public Text curLevelText;
	public Text curExpText;
	public Image curExpBar;

	public Button addBetButton;
	public Button decBetButton;
	public Text betText;

	public Text winCreditsText;
	public Text winCreditsTextAnm;
	public GameObject winCreditsPart;

	public Button uiSpinButton;

	public Button megaBetButton;

	public Button maxBetButton;
	public GameObject maxBetPart;
    public GameObject maxBetLogo;

	public Button lootsButton;

	public GameObject betLock;
	/// <summary>
	/// While true, AddBet, DecBet and MaxBet leave the bet alone and only pulse betLock; LockTheBet
	/// sets it and UnLockTheBet clears it.
	/// </summary>
	public bool isBetLocked;

	void Awake () {
		instance = this;
	}

	void Start () {
        // Overwrites any CanvasGroup assigned in the Inspector with the one on this object.
        myCanvasGroup = GetComponent<CanvasGroup>();
        InitUI();
        AddListen();
    }
    void Update () {
		
	}

    void AddListen()
    {
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundStart, ARoundStart);
    }
    void ARoundStart(){
        winCreditsPart.SetActive(false);
    }

	public void InitUI(){

        // Seeds the baseline before ShowTotalCredits, so the first round-end animation starts from
        // the credits shown now.
        lastTotalcredits = GameData.gameData.TotalCredits;
        lobbyButton.onClick.AddListener(()=>{
            Sound.instances.PlayEffect("audio_ui_back");
            GameManager.instance.LoadLobby();
        });

		mainMenuButton.onClick.AddListener(ShowMainMenuForm);

		piggyBankButton.onClick.AddListener(ShowPiggyBankForm);

		buyCreditsButton.onClick.AddListener(ShowShopForm);

		maxBetButton.onClick.AddListener(MaxBet);

		ShowTotalCredits(totalCreditsText);

		ShowTotalWinCredits(winCreditsText);

		ShowCurLevel(curLevelText);

		ShowCurBet(betText);
		addBetButton.onClick.AddListener(AddBet);
		decBetButton.onClick.AddListener(DecBet);

		ShowCurExpBar(curExpBar);
		ShowCurExp(curExpText);

		winCreditsPart.SetActive(false);

		lootsButton.onClick.AddListener(CollectionSysForm.ShowForm);

        ShowMegaButton(megaBetButton);


		totalCreditsText.GetComponent<Button>().onClick.AddListener(ShowShopForm);
	}

	void ShowMainMenuForm(){
		// Two yoyo loops turn the button to -60 degrees and back, taking 0.4 s in all.
		mainMenuButton.transform.DORotate(new Vector3(0, 0, -60), 0.2f).SetLoops(2, LoopType.Yoyo);
		MainMenuFormInGame.ShowForm();
	}
	void ShowPiggyBankForm(){
		UIPiggyBank.ShowForm();
	}
	void ShowShopForm(){
        UIShop.ShowForm();
	}

	void ShowTotalCredits(Text text){
        text.text = GameData.gameData.TotalCredits.ToString("n2");
		Messenger.AddListener<float,float>("GameData_TotalCredits",(oldValue,value)=> {
		});

        // Total credits animate once per round end, over 1 s, starting from lastTotalcredits.
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundEnd, () => {
            PlayTotalCreditsAnm(1);
        });
	}
	void ShowCurLevel(Text text){
		text.text = GameData.gameData.CurLevel.ToString("n0");
		Messenger.AddListener("GameData_CurLevel", () => {
			text.text = GameData.gameData.CurLevel.ToString("n0");
		});
	}
	void ShowCurExp(Text text){
		text.text = (GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp*100).ToString("n2") + "%";
		Messenger.AddListener("GameData_CurExp", () => {
			text.GetComponent<AnmTextUI>().DoDeltaChange(GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp*100);
		});
	}
	void ShowCurExpBar(Image img){
		img.GetComponent<AnmImgFillAmount>().PlayAnm(GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp);
		Messenger.AddListener("GameData_CurExp", () => {
			img.GetComponent<AnmImgFillAmount>().PlayAnm(GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp);
		});
	}

	void AddBet(){
		// Steps up one bet ID and caps it at MaxBetID: at ID 5 with a maximum of 5, it stays 5.
		if(isBetLocked == false)
			GameData.gameData.CurBetID = Mathf.Min(GameData.gameData.CurBetID+1, GameData.gameData.MaxBetID);
		else{
            Sound.instances.PlayEffect("audio_ui_target_lock");
			// Resetting the scale first makes each pulse start from normal size; the yoyo runs up
			// to 1.3 and back in 0.6 s.
			betLock.transform.localScale = Vector3.one;
			betLock.transform.DOScale(1.3f,0.3f).SetLoops(2,LoopType.Yoyo);
		}
	}
	void DecBet(){
		// Bet IDs bottom out at 1.
		if(isBetLocked == false)
			GameData.gameData.CurBetID = Mathf.Max(1, GameData.gameData.CurBetID-1);
		else{
            Sound.instances.PlayEffect("audio_ui_target_lock");
			betLock.transform.localScale = Vector3.one;
			betLock.transform.DOScale(1.3f,0.3f).SetLoops(2,LoopType.Yoyo);
		}
	}
	void MaxBet(){
		if(isBetLocked == false)
			GameData.gameData.CurBetID = GameData.gameData.MaxBetID;
		else{
            Sound.instances.PlayEffect("audio_ui_target_lock");
			betLock.transform.localScale = Vector3.one;
			betLock.transform.DOScale(1.3f,0.3f).SetLoops(2,LoopType.Yoyo);
		}
	}

	void ShowCurBet(Text text){
		text.text = GameData.gameData.CurBet.ToString("n0");
		// Sets the initial state without sound. The listener below repeats this logic, and on each
		// change it also replays maxBetPart and plays a sound.
		if(GameData.gameData.CurBetID == GameData.gameData.MaxBetID){
			addBetButton.GetComponent<Image>().SetAlpha(0.5f);
			maxBetButton.enabled = false;
            maxBetLogo.SetActive(true);
            addBetButton.enabled = false;
		}else{
            addBetButton.enabled = true;
            maxBetButton.enabled = true;
            maxBetLogo.SetActive(false);
			addBetButton.GetComponent<Image>().SetAlpha(1f);
		}

		Messenger.AddListener("GameData_CurBetID", () => {
			text.text = GameData.gameData.CurBet.ToString("n0");
			if(GameData.gameData.CurBetID == GameData.gameData.MaxBetID){
				addBetButton.GetComponent<Image>().SetAlpha(0.5f);
				addBetButton.enabled = false;
                // Switching it off and then on replays maxBetPart's enable-time effect each time
                // the maximum is reached.
                maxBetPart.SetActive(false);
				maxBetPart.SetActive(true);
                maxBetButton.enabled = false;
                maxBetLogo.SetActive(true);
                Sound.instances.PlayEffect("global_max_bet");
			}else{
				maxBetButton.enabled = true;
                addBetButton.enabled = true;
                maxBetLogo.SetActive(false);
				addBetButton.GetComponent<Image>().SetAlpha(1f);
                Sound.instances.PlayEffect("audio_ui_pause_btn");
			}
		});
		// On a level change, re-enables the add and max buttons whenever the current ID is below
		// MaxBetID. In test mode, the bet is then set straight to the maximum.
		Messenger.AddListener("GameData_CurLevel", () => {
			if(GameData.gameData.CurBetID != GameData.gameData.MaxBetID){
				maxBetButton.enabled = true;
				maxBetLogo.SetActive(false);
				addBetButton.enabled = true;
				addBetButton.GetComponent<Image>().SetAlpha(1f);
                if(GameManager.instance.testMode){
                    GameData.gameData.CurBetID = GameData.gameData.MaxBetID;
                }
			}
		});
	}
	public void LockTheBet(){
		// Only the first call animates: the lock icon drops from twice its size to normal with an
		// overshoot.
		if(isBetLocked == false){
			isBetLocked = true;
			betLock.SetActive(true);
            Sound.instances.PlayEffect("audio_ui_target_lock");
			betLock.transform.localScale = Vector3.one * 2f;
			betLock.transform.DOScale(1f,0.5f).SetEase(Ease.OutBack);
		}
	}
	public void UnLockTheBet(){
		if(isBetLocked == true){
			isBetLocked = false;
			betLock.SetActive(false);
		}
	}

	void ShowTotalWinCredits(Text text){
		text.text = "0.00";
		Messenger.AddListener<float, float>("LevelCTL_aRoundWinCreditsStr",
		(float oldValue,float value)=> {
			ShowWinCredits(text, oldValue, value);
		});
	}
	/// <summary>
	/// The rate is the win change measured in bets. With a bet of 100, a change from 0 to 300 gives
	/// rate 3 and time 1.5 s, which takes the flying-text path. A change of 150 gives rate 1.5, and
	/// the readout counts directly over 0.75 s. Above 7.95 bets, the method returns without
	/// touching the text.
	/// </summary>
	void ShowWinCredits(Text text,float oldValue,float value){
		float change = value - oldValue;
        float rate = change / GameData.gameData.CurBet;
        if(rate > 7.95f)
        {
            return ;
        }
        float time = rate * 0.5f;
        if (rate > 1.99)
        {
            winCreditsTextAnm.gameObject.SetActive(false);
            winCreditsTextAnm.gameObject.SetActive(true);
            winCreditsTextAnm.transform.position = new Vector3(0, 70, 0);
            // After counting, the floating text grows to 1.2, then shrinks to 0.2 while flying to
            // 20 units above the readout. Only when it arrives does the readout count up to the
            // new value.
            winCreditsTextAnm.GetComponent<AnmTextUI>().DoDeltaChange(value-oldValue,0f,()=>{
                winCreditsTextAnm.transform.DOScale(1.2f, 1f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    winCreditsTextAnm.transform.DOScale(0.2f, 0.8f).SetEase(Ease.InBack);
                    winCreditsTextAnm.transform.DOMove(text.transform.position + Vector3.up * 20, 0.8f).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        Sound.instances.PlayEffect("Loot_Click_Button_Action");
                        winCreditsTextAnm.gameObject.SetActive(false);
                        text.GetComponent<AnmTextUI>().DoDeltaChange(value, oldValue, 0.4f);
                        winCreditsPart.SetActive(false);
                        winCreditsPart.SetActive(true);
                    });

                });
            }, time);
        }
        else
        {
            text.GetComponent<AnmTextUI>().DoDeltaChange(value, oldValue, time);
        }
	}

	void ShowMegaButton(Button btn){
		// Hands the round's winnings to LuckyCards and zeroes them, so the next round-end check
		// stays hidden unless a new win arrives.
		btn.onClick.AddListener(()=>{
			btn.gameObject.SetActive(false);
			LuckyCards.instance.StartGame(LevelCTL.instance.ARoundWinCredits);
			LevelCTL.instance.ARoundWinCredits = 0;
		});

		LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundEnd, () => {
			if(LevelCTL.instance.ARoundWinCredits > 0){
				btn.gameObject.SetActive(true);
			}
		});
		LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundStart, () => {
			// Squashes the button shut, then restores its scale so the next round-end show appears
			// at full size.
			btn.transform.DOScaleY(0, 0.2f).OnComplete(() => {
				btn.gameObject.SetActive(false);
				btn.transform.localScale = Vector3.one;
			});
		});
	}

    /// <summary>
    /// The credit value the total readout last showed; PlayTotalCreditsAnm animates from it and
    /// then moves it to the current total.
    /// </summary>
    float lastTotalcredits;
    /// <summary>
    /// Snaps the readout without animation and resyncs the baseline, so a later PlayTotalCreditsAnm
    /// does not replay the same change.
    /// </summary>
    public void SetTotalCreditsText()
    {
        this.totalCreditsText.text = GameData.gameData.TotalCredits.ToString("n2");
        lastTotalcredits = GameData.gameData.TotalCredits;
    }
    /// <summary>
    /// Called with 1 s at each round end and with 3 s by LevelUpForm.
    /// </summary>
    public void PlayTotalCreditsAnm(float time = 1)
    {
        totalCreditsText.GetComponent<AnmTextUI>().DoDeltaChange(GameData.gameData.TotalCredits, lastTotalcredits, time);
        lastTotalcredits = GameData.gameData.TotalCredits;
    }
}
