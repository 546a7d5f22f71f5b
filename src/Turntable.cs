/*
 * Prize wheel: on start it loads reward values from remote config, lays out one rotated label per
 * value around the wheel and hooks the spin button. A spin picks a random slot and tweens the
 * wheel through ten turns plus that slot's offset. When the tween ends, it pays the slot value
 * scaled by the VIP hourly bonus multiplier, plays the coin animation and closes the form.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Turntable : MonoBehaviour {
    //转盘value列表
    public float[] tableValues;
    Transform turntableTrans;
    //表格
    public Text valueText;
    Text[] valueTexts;
    Button spinButton;
    GameObject spinButtonPart;

    float resultValue;

    public Transform coinsTrans;

    void Awake()
    {
    }

    void Start()
    {
        GetConfig();
        Init();
    }

    void GetConfig()
    {
        var str = "660,20000,1800,1300,1100,3000,1500,4000,7777,1300,3100,1500";
        // The comma-separated string is the fallback used when the remote key is absent.
        tableValues = UnityRomoteConfig.Instance.GetFloatList("turnTableRewards", str).ToArray();
    }

    void Init()
    {
        int tableNum = tableValues.Length;
        // Slots share the circle evenly; 12 values give 30 degrees each.
        float spaceAngle = 360.0f / tableNum;
        valueTexts = new Text[tableNum];

        turntableTrans = transform.Find("turntable");

        spinButton = transform.Find("spinButton").GetComponent<Button>();
        spinButton.onClick.AddListener(Play);

        for (int i = 0; i < tableNum; i++)
        {
            valueTexts[i] = Instantiate<Text>(valueText, turntableTrans, false);
            valueTexts[i].gameObject.SetActive(true);
            valueTexts[i].text =  tableValues[i].ToString("n0");
            // Label i sits at i * spaceAngle, which Play relies on to bring slot i to where label
            // 0 started.
            valueTexts[i].transform.localEulerAngles = new Vector3(0, 0, i * spaceAngle);
            // Values above 10,000 get a yellow-to-red gradient, and values of 5,000 or less get a
            // green bottom; values in between keep the template's colours.
            if (tableValues[i] > 10000)
            {
                valueTexts[i].GetComponent<Gradient>().topColor = Color.yellow;
                valueTexts[i].GetComponent<Gradient>().bottomColor = Color.red;
            }
            else if (tableValues[i] <= 5000)
            {
                valueTexts[i].GetComponent<Gradient>().bottomColor = Color.green;
            }

        }
    }

    void ResetGame()
    {
    }

    public void Play()
    {
        // Disabling the button blocks a second spin while the wheel turns.
        spinButton.enabled = false;
        // Switching each effect object off and then on restarts whatever it plays when enabled.
        turntableTrans.Find("spinPart").gameObject.SetActive(false);
        turntableTrans.Find("spinPart").gameObject.SetActive(true);
        turntableTrans.Find("spinPart2").gameObject.SetActive(false);
        turntableTrans.Find("spinPart2").gameObject.SetActive(true);
        transform.Find("spinPart").gameObject.SetActive(false);
        transform.Find("spinPart").gameObject.SetActive(true);

        int tableNum = tableValues.Length;
        // The integer Range excludes its upper bound, so the index is always a valid slot.
        int resultIndex = UnityEngine.Random.Range(0, tableNum);
        float spaceAngle = 360.0f / tableNum;

        // Example: with 12 slots, index 3 gives -3600 - 90 = -3690, which is ten full turns and
        // then a 90 degree offset that lines label 3 up where label 0 started.
        float resultAngle = -360 * 10 - spaceAngle * resultIndex;
        resultValue = tableValues[resultIndex];

        // FastBeyond360 makes the tween run through every full turn instead of taking the shortest
        // path.
        turntableTrans.DOLocalRotate(new Vector3(0, 0, resultAngle), 5.5f, RotateMode.FastBeyond360).OnComplete(ShowResult);
    }

    void ShowResult()
    {
        Debug.Log(resultValue);
        transform.Find("collectPart").gameObject.SetActive(false);
        transform.Find("collectPart").gameObject.SetActive(true);
        StartCoroutine(GetCredits());
    }

    IEnumerator GetCredits()
    {
        yield return new WaitForSeconds(1);

        // Credits are granted one second after the wheel stops.
        GameData.GetCredits(resultValue * VipData.Instance.GetCurVipInfo().hourBonusBet);

        AnmCoin.instance.ShowCoinAnm(coinsTrans, LobbyUIButton.instance.totalCreditsText.transform,30,3);

        yield return new WaitForSeconds(4);

        transform.Find("BetAnm").gameObject.SetActive(false);

        Sound.instances.PlayEffect("audio_ui_back");
        UIComForms.instance.CloseMask(0.3f);
        // The form is destroyed only after its 0.3 s shrink.
        transform.DOScaleY(0, 0.3f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
