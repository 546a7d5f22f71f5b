/*
 * Result popup for a purchase: on start it raises the UI mask and hooks the OK button, and the
 * caller then picks success or failure tips through one of two ShowFormText overloads. Closing
 * lowers the mask, plays a sound, shrinks the form vertically and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BuyResultForm : MonoBehaviour {
    public Button okButton;
    public GameObject successTips;
    public GameObject failedTips;
    public Text successText;

    void Start()
    {
        UIComForms.instance.ShowUIMask(0.7f);

        okButton.onClick.AddListener(CloseForm);
    }
    
    public void ShowFormText(bool isSuccess, AProduct product)
    {
        // Product credits are scaled by the current VIP tier's purchase multiplier; for example,
        // 10,000 credits at 1.5 show 15,000.
        float credits = product.credits* VipData.Instance.GetCurVipInfo().coinsPurchaseBet;
        successTips.SetActive(isSuccess);
        failedTips.SetActive(!isSuccess);
        if (isSuccess)
        {
            successText.text = "You get " + credits.ToString("n0") + " credits!";
        }
    }

    public void ShowFormText(bool isSuccess, float value)
    {
        // The fractional part is dropped before display.
        float credits = (int)value;
        successTips.SetActive(isSuccess);
        failedTips.SetActive(!isSuccess);
        if (isSuccess)
        {
            successText.text = "You get " + credits.ToString("n0") + " credits!";
        }
    }

    void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        // Destroy waits for the 0.2 s shrink to finish.
        transform.DOScaleY(0, 0.2f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
