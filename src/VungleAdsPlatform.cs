/*
 * Implements AdsPlatform over the Vungle SDK as a lazily created singleton. Init subscribes to the
 * SDK's playable, started and finished events. PlayRewardVideoAds stores the caller's reward
 * callback and starts an ad when one is available, and the finished event calls that callback when
 * the view completed or the call to action was clicked.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class VungleAdsPlatform : AdsPlatform
{
    public static VungleAdsPlatform _instance;
    public bool isAdAvailable = false;
    UnityAction successAction;
    public static VungleAdsPlatform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VungleAdsPlatform();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Asks the SDK directly rather than reading the cached isAdAvailable flag.
    /// </summary>
    public override bool CheckRewardVideoAds(bool hasNormalAds = false)
    {
        return Vungle.isAdvertAvailable();
    }

    public override void Init()
    {
        Vungle.init("VUNGLE_APP_ID", "VUNGLE_APP_ID", string.Empty);
        Vungle.adPlayableEvent += new Action<bool>(AdPlayAbleEvent);
        Vungle.onAdStartedEvent += new Action(OnAdStartedEvent);
        Vungle.onAdFinishedEvent += new Action<AdFinishedEventArgs>(OnAdFinishedEvent);
        Debug.Log("Vungle正在初始化");
    }

    public override bool PlayRewardVideoAds(UnityAction successCallback, bool hasNormalAds = false)
    {
        // Stored even when no ad plays; a false return tells the caller that nothing started.
        successAction = successCallback;
        if (Vungle.isAdvertAvailable())
        {
            Vungle.playAd(false, "", 6);

            return true;
        }
        return false;
    }

    public override void RequestRewardVideoAds(bool hasNormalAds = false)
    {
    }

    void AdPlayAbleEvent(bool isOk)
    {
        isAdAvailable = isOk;

    }

    void OnAdStartedEvent()
    {
    }

    void OnAdFinishedEvent(AdFinishedEventArgs args)
    {
        bool isOK = false;
        isOK = args.IsCompletedView || args.WasCallToActionClicked;
        if (isOK)
        {
            successAction();
        }
    }
}
