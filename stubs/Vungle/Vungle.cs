// Stand-in for the Vungle ads SDK (global Vungle, AdFinishedEventArgs): an ad is always available,
// plays at once and reports a completed view. No ad service is reached.
using System;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        adPlayableEvent?.Invoke(true);
    }

    public static bool isAdvertAvailable() => true;

    public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
    {
        onAdStartedEvent?.Invoke();
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
    }
}
