/*
 * Shows Unity Ads reward video through a lazily created singleton, trying the rewardAds placement
 * before videoAds2. PlayRewardVideoAds stores the caller's callback, and HandleShowResult later
 * runs it only when the ad plays to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class UnityAdsPlatform : AdsPlatform
{
    public static UnityAdsPlatform _instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static UnityAdsPlatform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnityAdsPlatform();
                _instance.Init();
            }
            return _instance;
        }
    }

    private const string rewardAdUid = "rewardAds";
    private const string videoAdUid = "videoAds2";

    private UnityAction onPlaySuccess;

    public override bool CheckRewardVideoAds(bool hasNormalAds = false)
    {
        // Either placement being ready counts, which matches the fallback order in
        // PlayRewardVideoAds.
        return Advertisement.IsReady(rewardAdUid) || Advertisement.IsReady(videoAdUid);
    }

    public override void Init()
    {
    }

    public override bool PlayRewardVideoAds(UnityAction successCallback, bool hasNormalAds = false)
    {
        // The callback is stored even when no ad is shown, replacing any earlier one.
        onPlaySuccess = successCallback;

        if (Advertisement.IsReady(rewardAdUid))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewardAdUid, options);
            return true;
        }
        else if (Advertisement.IsReady(videoAdUid))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(videoAdUid, options);
            return true;
        }
        // Neither placement is ready, so nothing is shown and the result callback never fires.
        return false;
    }

    public override void RequestRewardVideoAds(bool hasNormalAds= false)
    {
    }

    private void HandleShowResult(ShowResult result)
    {


        // Skipped and failed views only log, so the reward runs for a Finished result alone.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                //播放完成,发放奖励
                onPlaySuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                //中途放弃 不奖励金币
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                //播放失败 不奖励金币
                break;
        }
    }
}
