/*
 * Timed lobby bonus with a ladder of lamps. Each normal collect after the cooldown pays credits
 * scaled by player level and the VIP multiplier and lights one more lamp. When all lamps are lit,
 * the button switches to SPIN, which opens the turntable. Time comes from an internet clock: the
 * offset between network time and the device clock is measured once, retried every 60 s until it
 * succeeds, then added to the device clock each second to update WaitTime. WaitTime's setter
 * either enables collecting or shows the countdown, and CollectTime and LastCollectTime persist
 * through PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICollectBonus : MonoBehaviour
{
    /// <summary>
    /// Seconds since the reference used by GetTimeInt. Every write is saved to PlayerPrefs.
    /// </summary>
    public int LastCollectTime
    {
        get
        {
            return lastCollectTime;
        }
        set
        {
            lastCollectTime = value;
            PlayerPrefs.SetInt("UICollectBonus_LastCollectTime", value);
        }
    }
    /// <summary>
    /// Lamps earned in the current cycle. Setting it redraws the lamps: those below collectTime are
    /// lit and the rest dimmed. Below the lamp count it selects the normal cooldown; at the count
    /// it arms SPIN; at count + 1 it selects the big-bonus cooldown. With 5 lamps, a value of 3
    /// lights three lamps with maxNormalCollectSpeed, 5 arms SPIN, and 6 uses
    /// maxBigBonusCollectSpeed.
    /// </summary>
    public int CollectTime
    {
        get
        {
            return collectTime;
        }
        set
        {
            collectTime = value;
            for(int i=0;i< collectTime& i< collectLightsImg.Count; i++)
            {
                collectLightsImg[i].SetAlpha(1);
            }
            for (int i = collectTime;  i < collectLightsImg.Count; i++)
            {
                collectLightsImg[i].SetAlpha(0.4f);
            }

            if (collectTime < collectLightsImg.Count)
            {
                collectSpeed = maxNormalCollectSpeed;
            }
            if (collectTime == collectLightsImg.Count)
            {
                BigCollectBonus();
            }
            if (collectTime == collectLightsImg.Count + 1)
            {
                collectSpeed = maxBigBonusCollectSpeed;

            }
            PlayerPrefs.SetInt("UICollectBonus_CollectTime", value);
        }
    }
    /// <summary>
    /// Seconds since the last collect. A value strictly above collectSpeed arms the bonus through
    /// SetCollectBonus; otherwise the remaining time is displayed.
    /// </summary>
    public int WaitTime
    {
        get
        {
            return waitTime;
        }
        set
        {
            waitTime = value;
            if (waitTime > collectSpeed)
            {
                SetCollectBonus();
            }
            else
            {
                ShowWaitTimeText();
            }
        }
    }
    /// <summary>
    /// Switches the button between its active and dimmed looks and enables clicks only when
    /// collecting is possible. The lamps are hidden while the button is collectable.
    /// </summary>
    public bool IsCanCollect
    {
        get
        {
            return isCanCollect;
        }
        set
        {
            isCanCollect = value;
            if (isCanCollect)
            {
                collectButton.GetComponent<Image>().SetAlpha(1);
                collectButton.enabled = true;
                coinPart.SetActive(true);
                buttonPart.SetActive(true);
                collectButtonText.SetAlpha(1);
                collectButtonText.text = "COLLECT";
                collectButtonText.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                collectLights.SetActive(false);
            }
            else
            {
                collectButtonText.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                collectButtonText.SetAlpha(0.4f);
                collectButton.GetComponent<Image>().SetAlpha(0.4f);
                coinPart.SetActive(false);
                buttonPart.SetActive(false);
                collectButton.enabled = false;
            }
        }
    }

    private int lastCollectTime;
    private int collectTime;



    public Button collectButton;
    public Text collectButtonText;
    public Transform coinEndPos;
    public GameObject coinPart;
    public GameObject buttonPart;
    public GameObject collectLights;
    public GameObject collectPart;

    /// <summary>
    /// Filled in InitCollect from collectLights' children. Its Count is the cycle length that
    /// CollectTime is compared against.
    /// </summary>
    private List<Image> collectLightsImg = new List<Image>();

    private float collectCredits;      //每次收集的奖励

    private int waitTime;           //玩家离最后一次收集的等待时间

    private float baseCredits;//收集的基础奖励
    private float levelAddCredits;//等级带来的额外收集奖励

    public int maxNormalCollectSpeed;//普通收集需要的时间s
    public int maxBigBonusCollectSpeed;//大奖需要的时间s
    private int collectSpeed;//收集一次需要的时间s

    private bool isCanCollect;

    private float tempTime;//调节轮询频率

    private float connectTime;
    /// <summary>
    /// Network time minus device time, in seconds. It is added to the device clock to approximate
    /// network time.
    /// </summary>
    private int netTimeWithSystemTime;
    private bool isGetNetTime;
    void Start()
    {
        InitCollect();
        // Requests network time once at start. Until the callback sets isGetNetTime, Update
        // neither computes WaitTime nor enables collecting.
        ConnectInternet.instance.GetInternetTime(delegate { isGetNetTime = true; netTimeWithSystemTime = GetTimeInt(ConnectInternet.instance.connectTime) - GetTimeInt(System.DateTime.Now); }, false);
    }
    void Update()
    {
        tempTime += Time.deltaTime;
        // Runs about once a second after the offset is known. While the bonus is already
        // collectable, WaitTime is not recomputed.
        if (tempTime >= 1 && isGetNetTime)
        {
            tempTime = 0;
            if (!IsCanCollect && isGetNetTime)
            {
                WaitTime = netTimeWithSystemTime + GetTimeInt(System.DateTime.Now) - LastCollectTime;
            }
        }
        
        // Until network time arrives, the request is retried after every 60 s of play.
        if (!isGetNetTime)
        {
            connectTime += Time.deltaTime;
            if (connectTime > 60)
            {
                connectTime = 0;
                ConnectInternet.instance.GetInternetTime(delegate { isGetNetTime = true; netTimeWithSystemTime = GetTimeInt(ConnectInternet.instance.connectTime) - GetTimeInt(System.DateTime.Now); }, true);
            }
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitCollect()
    {
        baseCredits = UnityRomoteConfig.Instance.GetFloat("hourBonusBaseCredits", 100);
        levelAddCredits = UnityRomoteConfig.Instance.GetFloat("hourBonusLevelAddCredits", 50);
        IsCanCollect = false;
        collectLightsImg.Clear();
        collectLightsImg.AddRange(collectLights.GetComponentsInChildren<Image>());
        LastCollectTime = PlayerPrefs.GetInt("UICollectBonus_LastCollectTime");
        // The lamp list must be filled before this line because the setter reads its Count. An
        // absent LastCollectTime reads as 0, so the first wait counts from the reference date.
        // CollectTime defaults to 5; with five lamps that equals the count and arms SPIN at once.
        CollectTime = PlayerPrefs.GetInt("UICollectBonus_CollectTime",5);
        
    }
    /// <summary>
    /// 设置收集
    /// </summary>
    public void SetCollectBonus()
    {
        // There are three cases. Below the lamp count, a normal collect is armed. Equal to it,
        // SPIN is armed. Above it, after a spin, the cycle restarts at 0 with a normal collect.
        // Credits are level × levelAddCredits + baseCredits, so level 10 with the defaults 50 and
        // 100 gives 600 before the VIP multiplier. Listeners are cleared first because the same
        // button also carries CollectBigBonus.
        if(CollectTime < collectLightsImg.Count)
        {
            IsCanCollect = true;
            collectCredits = GameData.gameData.CurLevel * levelAddCredits + baseCredits;
            collectButton.onClick.RemoveAllListeners();
            collectButton.onClick.AddListener(CollectBonus);
        }
        else if(CollectTime == collectLightsImg.Count)
        {
            BigCollectBonus();
        }
        else
        {
            CollectTime = 0;
            IsCanCollect = true;
            collectCredits = GameData.gameData.CurLevel * levelAddCredits + baseCredits;
            collectButton.onClick.RemoveAllListeners();
            collectButton.onClick.AddListener(CollectBonus);
        }
    }
    /// <summary>
    /// 点击收集
    /// </summary>
    public void CollectBonus()
    {
        Sound.instances.PlayEffect("TBD_sfx_pickring_allies_hover_01");
        // The payout is checked against a fresh network time, and the offset is refreshed too.
        // Credits are granted only if the cooldown has really passed. The button is disabled
        // either way, so a failed check returns to the per-second check in Update.
        ConnectInternet.instance.GetInternetTime(delegate
       {
           Sound.instances.PlayEffect("UI_Colloect");
           collectPart.SetActive(false);
           collectPart.SetActive(true);
           IsCanCollect = false;
            isGetNetTime = true;
            netTimeWithSystemTime = GetTimeInt(ConnectInternet.instance.connectTime) - GetTimeInt(System.DateTime.Now);

            if (GetNowToLastTime(ConnectInternet.instance.connectTime) > collectSpeed)
           {
               GameData.GetCredits(collectCredits * VipData.Instance.GetCurVipInfo().hourBonusBet);
               // The network time becomes the new last-collect time. Incrementing CollectTime
               // lights the next lamp or, at the lamp count, arms SPIN.
               LastCollectTime = GetTimeInt(ConnectInternet.instance.connectTime);
                ACoinAnm();
                collectLights.SetActive(true);
                CollectTime++;
           }
       }, true);
    }
    /// <summary>
    /// 显示等待分秒
    /// </summary>
    private void ShowWaitTimeText()
    {
        // Shows the remaining seconds: collectSpeed 3600 with WaitTime 1000 displays 0:43:20.
        collectButtonText.text = IntToTime(collectSpeed - WaitTime);
    }
    /// <summary>
    /// 准备大奖
    /// </summary>
    public void BigCollectBonus()
    {
        IsCanCollect = true;
        collectButtonText.text = "SPIN";
        collectButton.onClick.RemoveAllListeners();
        collectButton.onClick.AddListener(CollectBigBonus);
    }
    
    /// <summary>
    /// Moves CollectTime to lamp count + 1, which selects the big-bonus cooldown. The next normal
    /// collect after that resets the cycle in SetCollectBonus.
    /// </summary>
    public void CollectBigBonus()
    {
        LoadPrefab.LoadUI("Turntable", UIComForms.instance.transform);
        UIComForms.instance.ShowUIMask(0.8f);
        CollectTime++;
        IsCanCollect = false;
        collectLights.SetActive(false);
    
    }
    /// <summary>
    /// 收集动画
    /// </summary>
    /// <returns></returns>
    IEnumerator CollectBonusAnm()
    {
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(0.05f);
            ACoinAnm();
        }
    }


    /// <summary>
    /// 金币动画
    /// </summary>
    private void ACoinAnm()
    {
        AnmCoin.instance.ShowCoinAnm(transform, coinEndPos, 30, 3, true);
    }
    /// <summary>
    /// 获得现在时间到最后收集时间的间隔（秒）
    /// </summary>
    /// <returns></returns>
    private int GetNowToLastTime(System.DateTime time)
    {
        int ruturnValue = 0;
        ruturnValue = GetTimeInt(time) - lastCollectTime;
        return ruturnValue;
    }

    /// <summary>
    /// 获取时间的int值（到秒）
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private int GetTimeInt(System.DateTime time)
    {
        // Whole seconds since a fixed reference taken in local time, so values from network time
        // and the device clock can be subtracted from each other.
        System.DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(2017, 1, 1));
        return (int)(time - epoch).TotalSeconds;
    }

    /// <summary>
    /// int类型转换成：时:分：秒
    /// </summary>
    /// <param name="timeInt"></param>
    /// <returns></returns>
    private string IntToTime(int timeInt)
    {
        string retunValue = string.Empty;
        // Hours are not wrapped at 24 and parts are not zero-padded: 3725 gives 1:2:5.
        retunValue = (timeInt / 3600).ToString() + ":" + ((timeInt % 3600) / 60).ToString() + ":" + ((timeInt % 3600) % 60).ToString();
        return retunValue;
    }
}
