/*
 * Piggy bank window: ShowForm raises the mask and loads the prefab, whose Start hooks the buttons
 * and animates the balance, fill percentage and value from PiggyBankData. Breaking the bank goes
 * through an in-app purchase. On success it pays out the balance times a VIP factor, shows the
 * result, resets the bank and refreshes the display. On failure it shows the failed result for the
 * piggybank product.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPiggyBank : MonoBehaviour {
    public static UIPiggyBank instance;
    public const string productID = "";

    public Button brkButton;
    public Text creditsText;
    public Text valueText;
    public Text maxSaveCredits;
    public Image maxSaveImg;
    public Button closeButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitForm();
    }

    void InitForm()
    {
        closeButton.onClick.AddListener(CloseForm);
        brkButton.onClick.AddListener(BreakPiggyBank);

        creditsText.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits);
        // GetInstance on the left runs before GetMaxSave, so the singleton exists when the maximum
        // is read. Example: 110,000 of 220,000 shows 50.
        maxSaveCredits.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits/PiggyBankData.GetMaxSave()*100);
        // The fill uses the same ratio, kept as a fraction rather than a percentage.
        maxSaveImg.GetComponent<AnmImgFillAmount>().PlayAnm(PiggyBankData.GetInstance().SavedCredits/PiggyBankData.GetMaxSave());
        valueText.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits / 50000);
    }

    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_01", 1);

        // The loaded prefab's Awake and Start set instance and build the form.
        LoadPrefab.LoadUI("UIPiggyBank", UIComForms.instance.transform);
    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        transform.DOScaleY(0, 0.2f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    void BreakPiggyBank()
    {
        Sound.instances.PlayEffect("audio_ui_chapter_select", 1);
        UnityIAPManager.BuyProducts("piggybank", (arge) =>
        {
            // Paid before the reset, so it uses the full balance.
            GameData.GetCredits(PiggyBankData.GetInstance().SavedCredits * VipData.Instance.GetCurVipInfo().freeBreakPiggyBank);
            // The result shows the unscaled balance, which is also read before ResetPiggyBank.
            ShopManager.BuyResult(true,PiggyBankData.GetInstance().SavedCredits);
            PiggyBankData.GetInstance().ResetPiggyBank();

            // Refreshing after the reset shows the start value again.
            creditsText.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits);
            valueText.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits / 50000);
            maxSaveCredits.GetComponent<AnmTextUI>().DoDeltaChange(PiggyBankData.GetInstance().SavedCredits / PiggyBankData.GetMaxSave() * 100);
            maxSaveImg.GetComponent<AnmImgFillAmount>().PlayAnm(PiggyBankData.GetInstance().SavedCredits / PiggyBankData.GetMaxSave());
        },
        () =>
        {
            ShopManager.BuyResult(false, UnityIAPManager.Instance.allProductDic["piggybank"]);
        });
    }
}
