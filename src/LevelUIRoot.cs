/*
 * Tracks level-ups and holds back the level-up popup until the round ends. It also manages a dim
 * mask and a chart panel that requires device login.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUIRoot : MonoBehaviour {

	public static LevelUIRoot instance;

	public GameObject uiMask;

	/// <summary>
	/// Set by the "GameData_CurLevel" message and consumed by LevelUp, so the popup waits for the
	/// next ARoundEnd. Several level changes within one round still produce one popup.
	/// </summary>
	public bool isLevelUp;

	public GameObject chartUI;
	public Button chartUIButton;

	void Awake(){
		instance = this;

		Messenger.AddListener("GameData_CurLevel", () => {
			isLevelUp = true;
		});
		LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundEnd, LevelUp);

        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FreeSpinComb, ShowFreeSpinCombForm);
    }
    void Start () {
        chartUIButton.onClick.AddListener(ShowChartUI);
    }

    void CheckOnLine()
    {
        if (SFireBaseAuth.Instance.IsLogin)
        {
        }
        else
        {
            Login();
        }
    }
    void Update () {
		
	}

    public void Login()
    {
        if (!SFireBaseAuth.Instance.IsLogin)
        {
            SFireBaseAuth.Instance.LoginWithDevice(null, null);
        }
    }

	void LevelUp(){
		if(isLevelUp == true){
			isLevelUp = false;
			LoadPrefab.LoadUI("LevelUpForm", UIComForms.instance.transform);
		}
	}

	public void ShowUIMask(float alpha){
		uiMask.SetActive(true);
		// GetComponentInParent checks uiMask itself before its parents, so the tinted Image is the
		// nearest one up the hierarchy.
		uiMask.GetComponentInParent<Image>().color = new Color(0,0,0,alpha);
	}
	public void CloseUIMask(){
		uiMask.SetActive(false);
	}

    public void ShowFreeSpinCombForm()
    {
        LoadPrefab.LoadUI<MoreFreeSpinsForm>("FreeSpinComb", UIComForms.instance.transform).ShowForm(LevelCTL.instance.ASpinStart);
    }

    public void ShowChartUI()
    {
        // Without a login, the tap only starts device login, and the chart stays closed until it
        // is tapped again.
        if (SFireBaseAuth.Instance.IsLogin)
        {
            chartUI.gameObject.SetActive(true);
        }
        else
        {
            SFireBaseAuth.Instance.LoginWithDevice(null, null);
        }
    }
}
