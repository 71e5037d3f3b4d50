// Stand-in for the MoPub ad network SDK (not the SDK): no ad is fetched or shown. A request
// succeeds while Application.internetReachability is reachable and fails when not, ready flags
// are kept per ad unit id, and the events fire at once, but Init reports the connection state
// on the next frame, as it is then.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPos { TopRight, BottomCenter }

public static class MoPubUniversal
{
    public static event Action BannerReceiveFailedEvent, InterstitialReceivedEvent, InterstitialReceiveFailedEvent,
        InterstitialClosedEvent, InterstitialShowFailedEvent, VideoInterstitialReceivedEvent,
        VideoInterstitialReceiveFailedEvent, VideoInterstitialClosedEvent, ForceAdColonyRequestEvent;
    public static event Action<string> VideoAdFinishedEvent, ConnectionAvailableStateEvent;

    static readonly HashSet<string> interstitials = new HashSet<string>(), videos = new HashSet<string>();

    /// <summary>The ad unit of the banner on screen, or null.</summary>
    public static string Banner { get; private set; }

    /// <summary>The reward the network reports for a video (a host's setting).</summary>
    public static string RewardAmount;

    /// <summary>Whether the viewer watches a shown video to its end (a host's setting).</summary>
    public static bool WatchVideoToEnd;

    static MoPubUniversal()
    {
        EngineHost.Resetting += Clear;
        Clear();
    }

    static void Clear()
    {
        BannerReceiveFailedEvent = InterstitialReceivedEvent = InterstitialReceiveFailedEvent = InterstitialClosedEvent = null;
        InterstitialShowFailedEvent = VideoInterstitialReceivedEvent = VideoInterstitialReceiveFailedEvent = null;
        VideoInterstitialClosedEvent = ForceAdColonyRequestEvent = null;
        VideoAdFinishedEvent = ConnectionAvailableStateEvent = null;
        interstitials.Clear();
        videos.Clear();
        Banner = null;
        RewardAmount = "5";
        WatchVideoToEnd = true;
    }

    static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

    static void Raise(Action e) { if (e != null) e(); }

    /// <summary>Reports the connection state, "true" or "false", on the next frame.</summary>
    public static void Init()
    {
        EngineHost.NextFrame(() => { if (ConnectionAvailableStateEvent != null) ConnectionAvailableStateEvent(Online ? "true" : "false"); });
    }

    // Inches from the screen's pixels at a baseline density of 160 per inch.
    public static float GetScreenInchSize() { return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / 160f; }

    // A tablet banner is 728 pixels wide.
    public static bool CanFitTabletBanner() { return Screen.width >= 728; }

    public static bool IsTablet() { return GetScreenInchSize() > 6.0f && CanFitTabletBanner(); }

    public static void CreateStandardBanner(string adUnitId, MoPubAdPos position)
    {
        if (Online) Banner = adUnitId;
        else Raise(BannerReceiveFailedEvent);
    }

    public static void DestroyBanner() { Banner = null; }

    static void Request(HashSet<string> ready, string adUnitId, Action received, Action failed)
    {
        if (!Online)
        {
            Raise(failed);
            return;
        }
        ready.Add(adUnitId);
        Raise(received);
    }

    public static void RequestInterstitial(string adUnitId)
    {
        Request(interstitials, adUnitId, InterstitialReceivedEvent, InterstitialReceiveFailedEvent);
    }

    public static bool IsInterstitialReady(string adUnitId) { return interstitials.Contains(adUnitId); }

    public static void ShowInterstitial(string adUnitId)
    {
        if (interstitials.Remove(adUnitId)) Raise(InterstitialClosedEvent);
        else Raise(InterstitialShowFailedEvent);
    }

    public static void RequestVideoInterstitial(string adUnitId)
    {
        Request(videos, adUnitId, VideoInterstitialReceivedEvent, VideoInterstitialReceiveFailedEvent);
    }

    public static bool IsVideoInterstitialReady(string adUnitId) { return videos.Contains(adUnitId); }

    public static void ShowVideoInterstitial(string adUnitId)
    {
        if (!videos.Remove(adUnitId)) return;
        if (VideoAdFinishedEvent != null) VideoAdFinishedEvent(WatchVideoToEnd ? "true" : "false");
        Raise(VideoInterstitialClosedEvent);
    }

    public static string GetVideoAdsRewardAmount() { return RewardAmount; }

    public static string GetVideoAdNetowrk() { return videos.Count > 0 ? "stand-in" : ""; }
}
