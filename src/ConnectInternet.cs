/*
 * Fetches the current time from a web server's DATE response header and reports it through a
 * callback, while showing a spinning logo and a modal mask. GetInternetTime sets the shared flags
 * and starts the GetWebText coroutine. FixedUpdate counts time while isConnecting is true and
 * calls OnNetTimeOut after five seconds. Whichever comes first, ConnectSuccess or OnNetTimeOut,
 * clears isConnecting and the counter so the other path stops acting. The parsed time is left in
 * connectTime for the callback to read.
 */
using Firebase.Database;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 用于表明最新的时间
/// </summary>
public class ConnectInternet : MonoBehaviour {
    public enum WebSites
    {
        Baidu,
        Google,
        FaceBook,
        MicroSoft,
        Apple,
        HKTime
    }

    public Dictionary<WebSites, string> webSites = new Dictionary<WebSites, string>();
    public Dictionary<WebSites, bool> isConnectWebSiteSuccess = new Dictionary<WebSites, bool>();
    public WebSites connectWebSite = WebSites.Google;
    string timeString = string.Empty;

    public static ConnectInternet instance;
    public Button timeOutCloseButton;
    public GameObject timeOutForm;
    public GameObject connectLogo;
    [HideInInspector]
    public bool isConnecting = false;
    /// <summary>
    /// Seconds spent on the current request, counted only while isConnecting is true.
    /// </summary>
    float connectCostTime = 0;
    private bool isShowLogo = true;
    public bool isTimeOut = false;
    public DateTime connectTime;

    public UnityEngine.Events.UnityAction onConnectSuccessAct = null;
    public UnityEngine.Events.UnityAction onConnectSuccessInBackAct = null;
    private void Awake()
    {
        // InitConnect runs here, once per component, because adding the same keys again would
        // throw.
        instance = this;
        InitConnect();
    }

    void Start () {
        isConnecting = false;
        timeOutForm.SetActive(false);
        connectLogo.SetActive(false);
    }

    void Update () {
       
    }
    private void FixedUpdate()
    {
        if (isConnecting)
        {
            connectLogo.transform.localEulerAngles += new Vector3(0, 0, -8);
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. At a 0.02-second step the
            // five-second limit is passed after about 250 calls.
            connectCostTime += Time.deltaTime;
            if (connectCostTime > 5)
            {
                OnNetTimeOut();
                connectCostTime = 0;
                isConnecting = false;
                isTimeOut = true;
            }
        }
    }
    /// <summary>
    /// 初始化网站连接
    /// </summary>
    public void InitConnect()
    {
            webSites.Add(WebSites.Google, "https://www.google.com/");
            webSites.Add(WebSites.Baidu, "https://www.baidu.com/");
            webSites.Add(WebSites.FaceBook, "https://www.facebook.com/");
            webSites.Add(WebSites.MicroSoft, "https://www.microsoft.com/");
            webSites.Add(WebSites.Apple, "https://www.apple.com/");
            webSites.Add(WebSites.HKTime, "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
            isConnectWebSiteSuccess.Add(WebSites.Google, false);
            isConnectWebSiteSuccess.Add(WebSites.Baidu, false);
            isConnectWebSiteSuccess.Add(WebSites.FaceBook, false);
            isConnectWebSiteSuccess.Add(WebSites.MicroSoft, false);
            isConnectWebSiteSuccess.Add(WebSites.Apple, false);

    }

    /// <summary>
    /// 获取当前时间
    /// </summary>
    public void GetInternetTime(UnityEngine.Events.UnityAction onGetTime,bool isShow =true)
    {
        isConnecting = true;
        connectCostTime = 0;
        // A second call before the first finishes replaces this callback, so only the latest one
        // runs, and only once.
        onConnectSuccessAct = onGetTime;
        timeOutCloseButton.gameObject.SetActive(isShow);
        timeOutForm.SetActive(false);
        if (isShow)
        {
            UIComForms.instance.ShowTopestMask();
            connectLogo.SetActive(true);
            isShowLogo = isShow;
        }
        else
        {
            isShowLogo = false;
        }
        // Started by name so that OnNetTimeOut and GetWebText can stop it with StopCoroutine using
        // the same name.
        StartCoroutine("GetWebText");
    }
    /// <summary>
    /// 获取网页的时间
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetWebText()
    {
        bool isConnectOk = false;
        List<WWW> wwws = new List<WWW>();
        int webint = 0;

            // Only the site chosen by connectWebSite is queried. On a network error the coroutine
            // just ends, and the FixedUpdate timeout reports the failure.
            WWW www = new WWW(webSites[connectWebSite]);
            wwws.Add(www);
            yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            isConnectOk = true;
        }

        if (isConnectOk)
        {
            // ConnectSuccess runs before the header check, so the mask closes even when no DATE
            // header is present; in that case the callback stays set.
            ConnectSuccess();
            if (wwws[webint].responseHeaders.ContainsKey("DATE"))
            {
                timeString = wwws[webint].responseHeaders["DATE"];
                // ATime expects the header's space-separated form and throws on anything else.
                ATime aTime = new ATime(timeString);
                connectTime = aTime.dateTime;
                if (onConnectSuccessAct != null)
                {
                    onConnectSuccessAct();
                    onConnectSuccessAct = null;
                }
                StopCoroutine("GetWebText");
            }
        }
    }
    /// <summary>
    /// 连接服务器成功
    /// </summary>
    public void ConnectSuccess()
    {
        UIComForms.instance.CloseTopestMask();
        isConnecting = false;
        connectCostTime = 0;
        timeOutCloseButton.gameObject.SetActive(false);
        connectLogo.SetActive(false);
        timeOutForm.SetActive(false);
    }

    /// <summary>
    /// 连接超时
    /// </summary>
    public void OnNetTimeOut()
    {
        UIComForms.instance.CloseTopestMask();
        isTimeOut = true;
        isConnecting = false;

        connectCostTime = 0;
        // Dropping the callback and stopping the coroutine keeps a late response from reporting a
        // time after the timeout.
        onConnectSuccessAct = null;
        StopCoroutine("GetWebText");

        // The timeout form appears only when the request was started with isShow true.
        if (isShowLogo)
        {
            timeOutForm.SetActive(true);
        }
        else
        {
            timeOutForm.SetActive(false);
        }
        connectLogo.SetActive(false);
       // Listeners are reset so that repeated timeouts leave only one TimeOutAct handler on the
       // button.
       timeOutCloseButton.onClick.RemoveAllListeners();
       timeOutCloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(TimeOutAct));
        
    }

    public void TimeOutAct()
    {
        timeOutForm.SetActive(false);
        timeOutCloseButton.onClick.RemoveAllListeners();
        timeOutCloseButton.gameObject.SetActive(false);
        Sound.instances.PlayEffect("audio_ui_back",0.5f);
    }
}
