/*
 * Tests the ad flow in a simulated scene. AdManager and AdManagerExample request interstitials and
 * videos, and the InstantVideo button with its glow, shine and popup reacts to whether a video is
 * loaded. Each test builds objects with Make and Obj, advances simulated time with Step and Run,
 * and switches reachability through Online. After each connection change the tests call
 * MoPubUniversal.Init and step a frame before checking AdManager.internetConnected. MakeVideo
 * stores the glow, shine and popup in fields so later assertions can reach them.
 */
using System;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class AdTests : SceneTest
{
    /// <summary>
    /// Assigned by each MakeVideo call, so they refer to the most recent button; they stay
    /// unassigned in tests that never call it.
    /// </summary>
    GameObject glow;
    ShineAdColony shine;
    PopupController popup;

    // The video button hidden at (0,-3,0) below its anchor at the origin, its glow, shine and popup.
    InstantVideo MakeVideo()
    {
        GameObject anchor = Obj("anchor");
        glow = Obj("glow", false);
        shine = Make<ShineAdColony>();
        // The info popup starts inactive so the video test can see the tap on an unavailable video
        // open it.
        popup = Make<PopupController>(p => { p.InfoPupup = Obj("info", false); p.InfoPopupDesc = Text(); });
        return Make<InstantVideo>(v =>
        {
            v.targetAnchor = anchor; v.glow = glow; v.Shine = shine; v.popupController = popup;
            // The inner assignment sets yMoveOffset to -3 and uses the same value as the start
            // height, so the button begins 3 units below its anchor; the video test later expects
            // it at Vector3.zero once shown.
            v.transform.position = new Vector3(0, v.yMoveOffset = -3, 0);
            // Without a collider the taps in the video test would have nothing to hit.
            v.gameObject.AddComponent<BoxCollider>();
        });
    }

    static void Online(bool on)
    {
        // Any reachable value other than NotReachable counts as online here; the LAN value is just
        // one choice.
        Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Stepping right after the click lets the frame handle it before the caller asserts.
    /// </summary>
    static void Tap(float x, float y) { Click(new Vector3(x, y, 0)); Step(); }

    /// <summary>
    /// Readiness of the in-game unit, as distinct from the entry interstitial that
    /// AdManager.IsEntryInterstitialReady reports.
    /// </summary>
    static bool InGameReady { get { return MoPubUniversal.IsInterstitialReady(AdManager.interstitialInGameAdUnitId); } }

    [Fact]
    public void AdManagerRequestsEntryAtOnceAndVideoAfter3sAndIsKeptAcrossLoads()
    {
        Make<AdManager>();
        Step();
        Assert.True(TapjoySample.Connected);
        Assert.True(AdManager.IsEntryInterstitialReady());
        // With the default screen size the tablet banner id is chosen; the retry test sets 800x480
        // and expects the phone id instead.
        Assert.Equal("YOUR_BANNER_TABLET_AD_UNIT_ID", AdManager.bannerAdUnitId);
        // The video request comes 3 s after start: at 2.9 s there is no ad, at 3.1 s there is.
        Run(2.9f);
        Assert.False(InstantVideo.hasAd);
        Run(0.2f);
        Assert.True(InstantVideo.hasAd);
        // A button created after the video has loaded shows its glow at once.
        InstantVideo video = MakeVideo();
        Assert.True(glow.activeSelf);
        Assert.True(AdManager.ShouldWaitForAd());

        // After the level load AdManager.instance still exists while the button tests false
        // through Unity's destroyed-object check.
        Application.LoadLevel("Game");
        Assert.True(AdManager.instance);
        Assert.False(video);
    }

    [Fact]
    public void AdManagerRetriesFailedRequestsAndFollowsTheConnectionState()
    {
        // The 800x480 screen is what makes the later banner retry pick the phone id.
        Screen.width = 800; Screen.height = 480;
        Online(false);
        MakeVideo();
        Make<AdManager>();
        // A banner request from elsewhere fails while offline.
        MoPubUniversal.CreateStandardBanner("menu banner", MoPubAdPos.BottomCenter);
        Assert.False(AdManager.IsEntryInterstitialReady());
        Assert.False(AdManager.internetConnected);
        Assert.False(AdManager.ShouldWaitForAd());

        // Five seconds offline are not enough for TapjoySample to connect.
        Run(5f);
        Assert.False(TapjoySample.Connected);
        Online(true);
        MoPubUniversal.Init();
        Step();
        Assert.True(AdManager.internetConnected);
        Assert.True(TapjoySample.Connected);
        // After reconnecting, the video arrives 8 s later: 7.9 s without, 8.1 s with.
        Run(7.9f);
        Assert.False(InstantVideo.hasAd);
        Run(0.2f);
        Assert.True(InstantVideo.hasAd);
        // The in-game interstitial and the banner retry arrive together: 7.9 + 0.2 + 16.8 = 24.9 s
        // finds neither, 25.1 s finds both.
        Run(16.8f);
        Assert.False(InGameReady);
        Assert.Null(MoPubUniversal.Banner);
        Run(0.2f);
        Assert.True(InGameReady);
        Assert.Equal("YOUR_BANNER_PHONE_AD_UNIT_ID", MoPubUniversal.Banner);

        Online(false);
        MoPubUniversal.Init();
        Step();
        Assert.False(AdManager.internetConnected);
    }

    [Fact]
    public void AdManagerWithAdsOffRetriesNoBannerAndShowsNothing()
    {
        // The MoPubAdsEnabled pref is set before AdManager starts so its first frame sees it.
        PlayerPrefs.SetInt("MoPubAdsEnabled", 1);
        InstantVideo video = MakeVideo();
        Make<AdManager>();
        Online(false);
        MoPubUniversal.CreateStandardBanner("menu banner", MoPubAdPos.BottomCenter);
        Online(true);
        int closes = 0;
        // The close action runs once right away while the entry ad stays ready and the button
        // stays showable.
        AdManager.ShowDelayedAd(() => closes++);
        Assert.Equal(1, closes);
        Assert.True(AdManager.IsEntryInterstitialReady());
        Assert.True(video.canShow);
        Assert.False(AdManager.ShouldWaitForAd());
        // Thirty-one seconds pass without the failed banner being retried.
        Run(31f);
        Assert.Null(MoPubUniversal.Banner);
    }

    [Fact]
    public void ShowDelayedAdPrefersEntryBlocksTheVideoButtonAndRunsTheCloseAction()
    {
        InstantVideo video = MakeVideo();
        Make<AdManager>();
        // 3.1 s is past the 3 s video request, so the button has an ad before the interstitials
        // are shown.
        Run(3.1f);
        // An in-game interstitial is loaded too.
        MoPubUniversal.RequestInterstitial(AdManager.interstitialInGameAdUnitId);
        int closes = 0;

        // The entry interstitial is taken first even though an in-game one is also loaded; the
        // close action still runs at once and the button is blocked with its glow off.
        AdManager.ShowDelayedAd(() => closes++);
        Assert.Equal(1, closes);
        Assert.False(AdManager.IsEntryInterstitialReady());
        Assert.True(InGameReady);
        Assert.False(video.canShow);
        Assert.False(glow.activeSelf);
        // The block lasts 2 s: still blocked at 1.9 s, showable again with its glow at 2.1 s.
        Run(1.9f);
        Assert.False(video.canShow);
        Run(0.2f);
        Assert.True(video.canShow);
        Assert.True(glow.activeSelf);

        Online(false);
        // With the entry ad spent, this call leaves the in-game ad no longer ready and still runs
        // the close action.
        AdManager.ShowDelayedAd(() => closes++);
        Assert.Equal(2, closes);
        Assert.False(InGameReady);
        Run(2.1f);

        // With neither interstitial ready, the close action runs and the button stays showable.
        AdManager.ShowDelayedAd(() => closes++);
        Assert.Equal(3, closes);
        Assert.True(video.canShow);
    }

    [Fact]
    public void ShowAdAndCameBackFromGameFollowTheirRules()
    {
        InstantVideo video = MakeVideo();
        AdManager ads = Make<AdManager>();
        int closes = 0;
        Action onClose = () => closes++;
        // Lvl, the two row counters and GameCounterInRowForAds together decide in ShowAd whether
        // an ad is shown; the calls below change one value at a time.
        Global.Lvl = 11;
        Global.GameCounterInRow = 0;
        Global.WinGameCounterInRow = 2;
        Global.GameCounterInRowForAds = 5;

        // At level 11 no ad is shown: the close action runs and the button stays showable.
        ads.ShowAd(onClose);
        Assert.Equal(1, closes);
        Assert.True(video.canShow);

        // At level 10 the ad is shown, the button is blocked and GameCounterInRowForAds resets to
        // 0; the 2.1 s run clears the block.
        Global.Lvl = 10;
        ads.ShowAd(onClose);
        Assert.Equal(2, closes);
        Assert.False(video.canShow);
        Assert.Equal(0, Global.GameCounterInRowForAds);
        Run(2.1f);

        // With WinGameCounterInRow at 0 and the counter back at 5 an ad is shown again.
        Global.WinGameCounterInRow = 0;
        Global.GameCounterInRowForAds = 5;
        ads.ShowAd(onClose);
        Assert.Equal(3, closes);
        Assert.False(video.canShow);
        Run(2.1f);

        // A counter of 4 is below the level that showed ads, so nothing is shown.
        Global.GameCounterInRowForAds = 4;
        ads.ShowAd(onClose);
        Assert.Equal(4, closes);
        Assert.True(video.canShow);

        // The first two calls change nothing visible; the third shows an ad and resets gameCount
        // to 0.
        AdManager.CameBackFromGame();
        AdManager.CameBackFromGame();
        Assert.True(video.canShow);
        AdManager.CameBackFromGame();
        Assert.False(video.canShow);
        Assert.Equal(0, AdManager.gameCount);
    }

    [Fact]
    public void AdManagerExampleShowsTheInterstitialAfterItsDelay()
    {
        // The delay is static, so it is set before the component starts.
        AdManagerExample.entryInterstitialDelay = 1.5f;
        Make<AdManagerExample>();
        InstantVideo video = MakeVideo();
        Assert.True(InstantVideo.hasAd);

        // ShowDelayedAd waits the 1.5 s delay: the entry ad is still ready at 1.4 s, then spent at
        // 1.6 s with the button blocked until a later 2.1 s run.
        AdManagerExample.ShowDelayedAd();
        Run(1.4f);
        Assert.True(AdManagerExample.IsEntryInterstitialReady());
        Assert.True(video.canShow);
        Run(0.2f);
        Assert.False(AdManagerExample.IsEntryInterstitialReady());
        Assert.False(video.canShow);
        Run(2.1f);
        Assert.True(video.canShow);
    }

    [Fact]
    public void InGameAdControllCountsGamesAndFollowsTheInGameAd()
    {
        // Both delays are set to 1.5 s, so the 1.6 s run below is past either one.
        AdManagerExample.entryInterstitialDelay = AdManagerExample.inGameInterstitialDelay = 1.5f;
        MakeVideo();
        Make<AdManagerExample>();
        UnityEngine.UI.Text count = Obj().AddComponent<UnityEngine.UI.Text>(), ready = Obj().AddComponent<UnityEngine.UI.Text>();
        Make<InGameAdControll>(c => { c.inGameCount = count; c.adLoaded = ready; });
        // The count text is filled before the first Step, and the ready text after it.
        Assert.Equal("0", count.text);
        Step();
        Assert.Equal("False", ready.text);
        AdManagerExample.ShowDelayedAd();
        Run(1.6f);
        Assert.Equal("True", ready.text);
        // The tap near the top of the 720-pixel screen raises the count to 1.
        Tap(640, 670);
        Assert.Equal("1", count.text);
    }

    [Fact]
    public void AdManagerDebugButtonsDoTheirCalls()
    {
        // A zero delay lets the debug interstitial load during the runs that follow.
        AdManagerDebug.inGameInterstitialDelay = 0;
        TextMesh idle = Text(), delay = Text(), countdown = Text();
        Make<AdManagerDebug>(d =>
        {
            d.videoAdNetwork = Text(); d.videoAdReward = Text();
            d.timeSinceLastTouch = idle; d.adShwodelay = delay; d.timeToShow = countdown;
        });
        // Buttons are 310x80, rows 90 apart from y = 5; columns at x = 5 and 965.
        Action<int, int> tap = (column, row) => Tap(column == 0 ? 160 : 1120, 720 - (45 + 90 * row));

        // tap(0, 0) clicks (160, 675): 5 + 310 / 2 gives the column centre, and 720 − (5 + 40)
        // turns the first row's centre into a screen y counted from the bottom.
        tap(0, 0);
        Assert.Equal("YOUR_TABLET_BANNER_AD_UNIT_ID", MoPubUniversal.Banner);
        tap(0, 1);
        Assert.Null(MoPubUniversal.Banner);
        // The delay text shows 00:00 after one button and 00:05 after the other.
        tap(1, 2);
        Assert.Equal("00:00", delay.text);
        tap(1, 1);
        Assert.Equal("00:05", delay.text);

        // GUI.color stays red until a video loads and turns green after it.
        Assert.Equal(Color.red, GUI.color);
        tap(1, 3);
        Assert.True(InstantVideo.hasAd);
        Assert.Equal(Color.green, GUI.color);

        // After 1 s the countdown reads 00:05; the second button and 2.5 s bring it to 00:02.
        tap(0, 2);
        Run(1f);
        Assert.Equal("00:05", countdown.text);
        tap(0, 4);
        Run(2.5f);
        Assert.Equal("00:02", countdown.text);
        Assert.True(MoPubUniversal.IsInterstitialReady("YOUR_DEBUG_INTERSTITIAL_AD_UNIT_ID"));
        // Going offline for 2.6 s leaves the debug interstitial not ready.
        Online(false);
        Run(2.6f);
        Assert.False(MoPubUniversal.IsInterstitialReady("YOUR_DEBUG_INTERSTITIAL_AD_UNIT_ID"));

        // The idle text counts from the last tap: 2.5 + 2.6 = 5.1 s shows 00:05, and Escape counts
        // as a touch that resets it.
        Assert.Equal("00:05", idle.text);
        Escape();
        Assert.Equal("00:00", idle.text);

        // The button on the last row of the right column leaves the video unit not ready.
        tap(1, 4);
        Assert.False(MoPubUniversal.IsVideoInterstitialReady(AdManagerDebug._videoAdUnitId));
    }

    [Fact]
    public void VideoButtonShowsWithAnAdAndATapPlaysItOrExplains()
    {
        // The camera 10 units back on z looks toward the origin, which is needed for the screen
        // taps to reach the button.
        GameObject cam = Obj("camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        Make<Clicker>();
        UpperBarcontroller bar = Make<UpperBarcontroller>(b => { b.NormalCoins = Text(); b.GoldCoins = Text(); });
        Online(false);
        InstantVideo video = MakeVideo();
        Make<AdManagerExample>();
        Step();
        Assert.False(glow.activeSelf);

        // While offline the button is still at its lowered start, and tapping it opens the info
        // popup with the unavailable message instead of a video.
        Tap(640, 173);
        Assert.True(popup.InfoPupup.activeSelf);
        Assert.StartsWith("Video is not available", popup.InfoPopupDesc.text);

        Online(true);
        // Once online, the glow and shine start by 10.1 s, and 1.1 s later the button is shown and
        // moved up to its anchor at the origin.
        Run(10.1f);
        Assert.True(glow.activeSelf);
        Assert.True(shine.started);
        Run(1.1f);
        Assert.True(video.shown);
        Assert.Equal(Vector3.zero, video.transform.position);

        string gold = CurrencyEnum.GoldCoins.ToString();
        // A full view credits 5 gold, the bar shows it, and the button hides until the next video.
        Tap(640, 360);
        Assert.Equal(5m, Unibiller.GetCurrencyBalance(gold));
        Assert.Equal("5", bar.GoldCoins.text);
        Assert.False(video.shown);
        // With the reward string set to a non-number, the balance still rises, by 2.
        MoPubUniversal.RewardAmount = "abc";
        Run(1.1f);
        Tap(640, 360);
        Assert.Equal(7m, Unibiller.GetCurrencyBalance(gold));
        // When the video is not watched to the end, no gold is added and the bar stays at 7.
        MoPubUniversal.WatchVideoToEnd = false;
        Run(1.1f);
        Tap(640, 360);
        Assert.Equal(7m, Unibiller.GetCurrencyBalance(gold));
        Assert.Equal("7", bar.GoldCoins.text);
    }
}
