/*
 * Lobby top-bar component: Awake sets the singleton and asks CollectionSys to register its
 * listeners, and Start wires each button to the form it opens, fills the level and experience
 * readouts from GameData and starts the credit display. ShowTotalCredits animates the total from 0
 * to the current value over 2.5 seconds, then subscribes to the GameData_TotalCredits message so
 * each later change animates from the old value to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class LobbyUIButton : MonoBehaviour
{

    public static LobbyUIButton instance;

	public Button userLogoButton;
	public Button piggyBankButton;
	public Text totalCreditsText;
	public Button buyCreditsButton;
	public Text curLevelText;
	public Text curExpText;
	public Image curExpImg;
	public Button menuButton;
	public Button leadBroadButton;
    public Button secondBonusButton;
    public Button collectSysButton;
    public GameObject adButton;                                            



    // Use this for initialization
    void Awake()
    {
        instance = this;
        AddListeners();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

	// Update is called once per frame
	void Update () {
	}

    void AddListeners(){
        CollectionSys.instance.AddListeners ();
    }

    void Init()
    {
		userLogoButton.onClick.AddListener (UIPlayerInfoForm.ShowForm);
		buyCreditsButton.onClick.AddListener (UIShop.ShowForm);
		piggyBankButton.onClick.AddListener (UIPiggyBank.ShowForm);
		curLevelText.text = GameData.gameData.CurLevel.ToString("n0");
		// Shows the experience ratio as a percentage with two decimals, for example 30 of 120
		// gives 25.00%.
		curExpText.text = (GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp*100).ToString("n2")+"%";
        // The same ratio drives the bar fill, which Unity clamps to the range 0 to 1.
        curExpImg.fillAmount = GameData.gameData.CurExp/GameData.gameData.LevelUPNeedExp;
		menuButton.onClick.AddListener (MainMenuInLobby.ShowForm);
		leadBroadButton.onClick.AddListener (ShowLeadBroad);
		collectSysButton.onClick.AddListener (CollectionSysForm.ShowForm);
        // The credits text needs a Button on the same GameObject; tapping it opens the shop as
        // well.
        totalCreditsText.GetComponent<Button>().onClick.AddListener (UIShop.ShowForm);
		ShowTotalCredits ();
    }

	public void ShowLeadBroad()
	{}

	public void ShowTotalCredits()
	{
		totalCreditsText.GetComponent<AnmTextUI> ().DoDeltaChange (GameData.gameData.TotalCredits,0,2.5f);
		// Each call registers another listener, so calling ShowTotalCredits more than once
		// animates each change once per registration.
		Messenger.AddListener<float,float> ("GameData_TotalCredits", delegate(float oldValue, float value) {
			totalCreditsText.GetComponent<AnmTextUI> ().DoDeltaChange (value, oldValue, 2.5f);
		});
	}
}
