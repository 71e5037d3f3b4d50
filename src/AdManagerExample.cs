/*
 * Runs a single persistent ad manager: the object survives scene loads and is stored in the static
 * instance that the static methods rely on. Awake registers banner and interstitial callbacks only
 * when AdsEnabled, and video callbacks in every case. It then requests the entry interstitial and
 * a video ad. The game calls CameBackFromGame after each round, and every third call can show an
 * interstitial through ShowDelayedAd. The video callbacks keep InstantVideo's hasAd and promo
 * state in step with the SDK and credit the reward when a video finishes.
 */
using UnityEngine;

public class AdManagerExample : MonoBehaviour
{
    public static AdManagerExample instance;
    private static bool videoAdStarted;

    public static string interstitialEntryAdUnitId = "YOUR_ENTRY_INTERSTITIAL_AD_UNIT_ID";
    public static string interstitialInGameAdUnitId = "YOUR_INGAME_INTERSTITIAL_AD_UNIT_ID";

    public static string videoAdUnitId = "YOUR_VIDEO_AD_UNIT_ID";

    private string bannerPhoneAdUnitId = "YOUR_PHONE_BANNER_AD_UNIT_ID";
    private string bannerTabletAdUnitId = "YOUR_TABLET_BANNER_AD_UNIT_ID";

    public static string bannerAdUnitId = string.Empty;

    public static float entryInterstitialDelay = 1.5f;
    public static float inGameInterstitialDelay = 1.5f;

    public static bool AdsEnabled
    {
        get
        {
            // A stored 1 turns ads off. Any other value, including the default 0 when the key is
            // missing, leaves them on.
            int adsEnabledCode = PlayerPrefs.GetInt("MoPubAdsEnabled", 0);
            if (adsEnabledCode == 1)
                return false;
            return true;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        instance = this;

        MoPubUniversal.Init();

        if (AdsEnabled)
        {
            MoPubUniversal.BannerReceiveFailedEvent += BannerReceiveFailed;

            MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
            MoPubUniversal.InterstitialReceivedEvent += InterstitialAdReceived;
            MoPubUniversal.InterstitialClosedEvent += InterstitialAdClosed;
        }

        MoPubUniversal.VideoInterstitialReceivedEvent += VideoAdReceived;
        MoPubUniversal.VideoInterstitialReceiveFailedEvent += VideoAdReceiveFailed;
        MoPubUniversal.VideoInterstitialClosedEvent += VideoInterstitialAdClosed;
        MoPubUniversal.VideoAdFinishedEvent += VideoAdFinished;

        MoPubUniversal.ForceAdColonyRequestEvent += ForceAdColonyRequest;

        if (MoPubUniversal.IsTablet())
            bannerAdUnitId = bannerTabletAdUnitId;
        else
            bannerAdUnitId = bannerPhoneAdUnitId;

        RequestEntryAd();
        RequestVideoAd();
    }

    public static bool ShouldWaitForAd()
    {
        return Device.IsConnected() && AdsEnabled;
    }

    public static int gameCount=0;

    public static void CameBackFromGame()
    {
        gameCount +=1;
        // Counts 1, 2, 3 and then resets to 0 whether or not an ad was shown. Readiness is checked
        // for the in-game unit, but ShowDelayedAd prefers the entry unit when that one is ready.
        if (gameCount == 3)
        {
            if (MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
            {
                ShowDelayedAd();
            }

            gameCount = 0;
        }
    }

    void BannerReceiveFailed()
    {
        Invoke("RequestBannerAgain", 30f);
    }

    void RequestBannerAgain()
    {
        MoPubUniversal.CreateStandardBanner(bannerAdUnitId, MoPubAdPos.TopRight);
    }

    void InterstitialReceiveFailed()
    {
        // Retries 30 seconds after a failed interstitial load, and only for the in-game unit.
        Invoke("RequestInterstitialAgain", 30f);
    }

    void RequestInterstitialAgain()
    {
        // Skips the request while an ad is already loaded for this unit.
        if (!MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
        {
            MoPubUniversal.RequestInterstitial(interstitialInGameAdUnitId);
        }
    }

    void InterstitialAdReceived()
    {

    }

    void InterstitialAdClosed()
    {
        RequestInterstitialAgain();
        // Showing an interstitial turned the video promo off, so RefreshVideoAd brings it back two
        // seconds after the close.
        Invoke("RefreshVideoAd", 2f);
    }

    void VideoAdReceiveFailed()
    {
        // A failed video load is retried after 10 seconds.
        Invoke("RequestVideoAd", 10f);
    }

    void VideoAdReceived()
    {
        // Without an InstantVideo in the scene, hasAd is kept for the next one to show.
        InstantVideo.SetHasAd(true);

        InstantVideo.CanShowPromo(true);
    }

    void VideoInterstitialAdClosed()
    {
        MoPubUniversal.RequestVideoInterstitial(AdManagerExample.videoAdUnitId);
        Invoke("RefreshVideoAd", 2f);
    }

    void RefreshVideoAd()
    {
        // Without an InstantVideo, hasAd keeps its old value. CanShowPromo below likewise does
        // nothing without an instance.
        if (InstantVideo.instance != null)
        {
            InstantVideo.SetHasAd(MoPubUniversal.IsVideoInterstitialReady(videoAdUnitId));
        }

        InstantVideo.CanShowPromo(true);
    }

    void VideoAdFinished(string status)
    {
        bool result = false;
        // Only the exact string "true" counts as a completed view. Any other status, such as
        // "True", gives no reward.
        if (status.Equals("true"))
        {
            result = true;
        }

        InstantVideo.HandleShowResult(result);
    }

    public static void ShowDelayedAd()
    {
        // Needs instance to be set by Awake. The entry ad wins when both units are ready, and each
        // unit uses its own delay.
        if (MoPubUniversal.IsInterstitialReady(interstitialEntryAdUnitId))
        {
            instance.Invoke("ShowInterstitialEntryAd", entryInterstitialDelay);
        }
        else
        {
            if (MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
            {
                instance.Invoke("ShowInterstitialInGameAd", inGameInterstitialDelay);
            }
        }
    }

    void ShowInterstitialEntryAd()
    {
        // Hides the video promo at once and blocks it from reappearing while the interstitial is
        // on screen.
        if (InstantVideo.instance!=null)
        {
            InstantVideo.instance.Hide(true);
        }

        InstantVideo.CanShowPromo(false);

        MoPubUniversal.ShowInterstitial(interstitialEntryAdUnitId);
    }

    void ShowInterstitialInGameAd()
    {
        if (InstantVideo.instance != null)
        {
            InstantVideo.instance.Hide(true);
        }

        InstantVideo.CanShowPromo(false);

        MoPubUniversal.ShowInterstitial(interstitialInGameAdUnitId);
    }

    public static bool IsEntryInterstitialReady()
    {
        return MoPubUniversal.IsInterstitialReady(interstitialEntryAdUnitId);
    }

    void RequestEntryAd()
    {
        MoPubUniversal.RequestInterstitial(interstitialEntryAdUnitId);
    }

    public void RequestVideoAd()
    {
        LoadVideoAd();
    }

    void LoadVideoAd()
    {
        MoPubUniversal.RequestVideoInterstitial(videoAdUnitId);
    }

    /// <summary>
    /// The SDK can ask for a fresh video load through this event, and the request goes through the
    /// same path as the normal one.
    /// </summary>
    void ForceAdColonyRequest()
    {
        LoadVideoAd();
    }
}
