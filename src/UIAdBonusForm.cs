/*
 * Popup shown after a rewarded ad. ShowForm dims the screen, loads the prefab and calls Init. Init
 * rolls a random bonus, grants it through GameData.GetCredits and shows it below the credits
 * passed in. CloseForm removes the mask and destroys the form.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAdBonusForm : MonoBehaviour {

    public static UIAdBonusForm instance;
    public Button closeButton;
    public Text tipsText;
    Action onFormClosed;
    float bonusCredits;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        closeButton.onClick.AddListener(CloseForm);
        Sound.instances.PlayEffect("spinandwin_congratulations_panel");
    }

    public void Init(float credits)
    {
        // The credits argument is only used in the text. The rolls run in order and a later
        // success replaces an earlier one, so 10000000 wins whenever its 0.0001 roll passes,
        // whatever came before.
        bonusCredits = 500;
        if (Tools.Probty(0.1f))
        {
            bonusCredits = 5000;
        }
        if (Tools.Probty(0.01f))
        {
            bonusCredits = 50000;
        }
        if (Tools.Probty(0.001f))
        {
            bonusCredits = 500000;
        }
        if (Tools.Probty(0.0001f))
        {
            bonusCredits = 1000 * 10000;
        }
        GameData.GetCredits(bonusCredits);
        tipsText.text = credits.ToString("n0")+ "\n+"+bonusCredits.ToString("n0")+" BONUS\nCREDITS";



    }
    public static void ShowForm(float credits)
    {
        UIComForms.instance.ShowUIMask(0.6f);
        GameObject go = LoadPrefab.LoadUI("UIAdBonusForm", UIComForms.instance.transform);
        go.GetComponent<UIAdBonusForm>().Init(credits);
    }

    public void CloseForm()
    {
        Sound.instances.PlayEffect("audio_ui_back");
        UIComForms.instance.CloseMask();
        Destroy(gameObject);
    }
}
