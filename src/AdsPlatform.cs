using UnityEngine.Events;

/// <summary>
/// One rewarded-video ad network, as AdsManager drives it.
/// </summary>
public abstract class AdsPlatform
{
    public abstract void Init();
    public abstract void RequestRewardVideoAds(bool hasNormalAds = false);
    public abstract bool CheckRewardVideoAds(bool hasNormalAds = false);
    public abstract bool PlayRewardVideoAds(UnityAction successCallback, bool hasNormalAds = false);
}

public enum AdsPlatformEnum
{
    UnityAds,
    Vungle,
}
