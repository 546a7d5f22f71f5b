/*
 * Shows the seven-day daily bonus. ShowForm opens the mask and loads the form prefab, and its
 * Start fills each day slot and the current reward from DaliyBonusData. Collecting credits the
 * VIP-scaled bonus and the lucky points, swaps the collect button for the tomorrow text and moves
 * the collect animation onto the day marker. Closing shrinks the form vertically and then destroys
 * it.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
public class DailyBonusForm : MonoBehaviour
{
    public static DailyBonusForm instance;

    public Button closeButton;
    public Button collectButton;
    public Text curRewardValueText;
    public Text curDay;
    public Text checkTommorrow;
    public Transform bonusesTrans;
    public Transform anm;
    public GameObject collectAnm;
    public Text dailyLuckyPoints;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        collectButton.onClick.AddListener(CollectDailyBonus);
        closeButton.onClick.AddListener(CloseForm);
        InitForm();
    }

    void GetConfig()
    {

    }


    void InitForm()
    {
        // Each slot is a child of bonusesTrans named by its day number, from 1 to MaxCollectIndex.
        // With the default config, day 3 reads 3,000 credits.
        for (int i = 1; i <= DaliyBonusData.MaxCollectIndex; i++)
        {

            bonusesTrans.Find(i.ToString()).GetComponentInChildren<Text>().text = DaliyBonusData.GetInstance().GetBonusValueWithDayIndex(i).ToString("n0") + "\ncredits";
        }
        curDay.text = "DAY " + DaliyBonusData.GetInstance().GetCurBonusIndex().ToString() + ":";
        if (DaliyBonusData.GetInstance().CanCollectBonus())
        {
            checkTommorrow.gameObject.SetActive(false);
            collectButton.gameObject.SetActive(true);
        }
        else
        {
            collectButton.gameObject.SetActive(false);
            checkTommorrow.gameObject.SetActive(true);
        }

        // When today's bonus has already been taken, the index is 0 and the value is base minus
        // one day's step. With the defaults that is 1000 - 1000 = 0.
        curRewardValueText.text = DaliyBonusData.GetInstance().GetCurRewardValue().ToString("n2");
        // Index 0 means today's bonus has already been collected, so the day marker is hidden.
        if (DaliyBonusData.GetInstance().GetCurBonusIndex() > 0)
        {
            anm.localPosition = bonusesTrans.Find(DaliyBonusData.GetInstance().GetCurBonusIndex().ToString()).localPosition;
        }
        else
        {
            anm.gameObject.SetActive(false);
        }
        dailyLuckyPoints.text = "+" + DaliyBonusData.GetInstance().GetCurRewardLuckyPoints().ToString("n2") +"  Lucky Points";

    }


    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        LoadPrefab.LoadUI("DailyBonusForm",UIComForms.instance.transform);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_01");
    }
    public void CloseForm()
    {
        // The mask fades over 0.2 seconds, in step with the shrink, and the object is destroyed
        // only when the tween completes.
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        transform.DOScaleY(0, 0.2f).OnComplete(delegate ()
        {
            Destroy(gameObject);
        });

    }
    public void CollectDailyBonus()
    {
        if (DaliyBonusData.GetInstance().CanCollectBonus())
        {
            // The collected day value is scaled by the VIP daily bonus rate. The lucky points
            // added are the collected day's, as shown on the form.
            float bonus = DaliyBonusData.GetInstance().CollectDailyBonus() * VipData.Instance.GetCurVipInfo().dailyBonusBet;
            GameData.GetCredits(bonus);
            LuckyStarData.Instance.LuckyPoint += DaliyBonusData.GetInstance().GetLuckyPointsWithDayIndex(DaliyBonusData.GetInstance().LastCollectBonusIndex);
            curRewardValueText.text = "0.00";
            Sound.instances.PlayEffect("UI_Colloect");
            // Coins fly from the day marker to the lobby credits total before the marker is hidden
            // below.
            AnmCoin.instance.ShowCoinAnm(anm.transform, LobbyUIButton.instance.totalCreditsText.transform, 30, 3f, true);
            collectButton.gameObject.SetActive(false);
            checkTommorrow.gameObject.SetActive(true);
            collectAnm.SetActive(true);
            // collectAnm takes the marker's position, so it plays on the slot of the day just
            // collected.
            collectAnm.transform.localPosition = anm.transform.localPosition;
            anm.gameObject.SetActive(false);
        }
    }
}
