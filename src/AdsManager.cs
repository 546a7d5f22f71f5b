/*
 * Keeps a static table of reward-video ad platforms and sends requests, readiness checks and
 * playback out across them. The table is filled only when Instance is first read. Until then the
 * static methods see no platforms: requests do nothing, checks return false and playback never
 * starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AdsManager
{

    public static AdsManager _instance;

    public static Dictionary<AdsPlatformEnum, AdsPlatform> allAdsPlatforms = new Dictionary<AdsPlatformEnum, AdsPlatform>();
    /// <summary>
    /// 单例
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdsManager();
                _instance.InitAdsPlatform();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化广告平台
    /// </summary>
    private void InitAdsPlatform()
    {
        // Clearing first keeps Add from throwing on keys already left in the static table.
        allAdsPlatforms.Clear();
        allAdsPlatforms.Add(AdsPlatformEnum.UnityAds, UnityAdsPlatform.Instance);
        allAdsPlatforms.Add(AdsPlatformEnum.Vungle, VungleAdsPlatform.Instance);
    }

    /// <summary>
    /// 请求视频广告
    /// </summary>
    public static void RequestRewardAds(bool hasNormalAds)
    {
        foreach (var item in allAdsPlatforms)
        {
            item.Value.RequestRewardVideoAds();
        }
    }

    /// <summary>
    /// 能否拉取到广告
    /// </summary>
    public static bool CheckRewardAds(bool hasNormalAds)
    {
        // Returns true at the first ready platform, so one ready network is enough.
        foreach (var item in allAdsPlatforms)
        {
            if (item.Value.CheckRewardVideoAds())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 随机展示一个奖励广告
    /// </summary>
    /// <param name="successCallback"></param>
    public static void PlayRewardAds(UnityAction successCallback, bool hasNormalAds)
    {
        List<AdsPlatform> allVailAdsPlatform = new List<AdsPlatform>();
        foreach (var item in allAdsPlatforms)
        {
            if (item.Value.CheckRewardVideoAds())
            {
                allVailAdsPlatform.Add(item.Value);
            }
        }
        if (allVailAdsPlatform.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so with two ready platforms the
            // index is 0 or 1. When no platform is ready, successCallback never runs.
            allVailAdsPlatform[UnityEngine.Random.Range(0, allVailAdsPlatform.Count)].PlayRewardVideoAds(successCallback);
        }
    }

}
