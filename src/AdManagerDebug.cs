/*
 * Runs a debug screen for testing ads through MoPubUniversal. Awake starts the SDK, subscribes to
 * its callbacks and picks phone or tablet unit IDs. OnGUI draws two columns of buttons that
 * request, show or destroy ads, and colours each show button by polling readiness. SetDelay sets
 * how long Show Interstitial waits. Update then counts that wait down into a TextMesh label, next
 * to the time since the last input. SetVideoAdNetwork keeps re-invoking itself, so the network and
 * reward labels are refreshed continually.
 */
using UnityEngine;

public class AdManagerDebug : MonoBehaviour
{
    public static string _videoAdUnitId = "YOUR_DEBUG_VIDEO_AD_UNIT_ID";
    private string _bannerPhoneAdUnitId = "YOUR_PHONE_BANNER_AD_UNIT_ID";
    private string _bannerTabletAdUnitId = "YOUR_TABLET_BANNER_AD_UNIT_ID";
    private string _interstitialPhoneAdUnitId = "YOUR_DEBUG_INTERSTITIAL_AD_UNIT_ID";
    private string _interstitialTabletAdUnitId = "YOUR_DEBUG_INTERSTITIAL_AD_UNIT_ID";
    private string _bannerAdUnitId = string.Empty;
    private string _interstitialAdUnitId = string.Empty;

    private bool isInterstitialAdReady;
    private bool isVideoInterstitialAdReady;

    public static float inGameInterstitialDelay=0f;
    public static float interstitialDelay = 0f;
    public static float entryInterstitialDelay = 1.3f;

    public TextMesh videoAdNetwork;
    public TextMesh videoAdReward;
    public TextMesh timeSinceLastTouch;
    public TextMesh adShwodelay;
    public TextMesh timeToShow;

    float timePassed = 0f;
    int minutes;
    int seconds;
    string minutesStr;
    string secondsStr;

    string allLevelTimeStr;
    float timeToShowAd;
    bool showClicked;

    bool isVideoAd = true;

    void Awake()
    {
        // Keeps the device screen from dimming while ads are being tested.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        MoPubUniversal.Init();
        MoPubUniversal.BannerReceiveFailedEvent += BannerReceiveFailed;
        MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
        MoPubUniversal.InterstitialReceivedEvent += InterstitialAdReceived;
        MoPubUniversal.InterstitialClosedEvent += InterstitialAdClosed;
        MoPubUniversal.VideoInterstitialReceivedEvent += VideoAdReceived;
        MoPubUniversal.VideoInterstitialClosedEvent += VideoInterstitialAdClosed;
        MoPubUniversal.VideoAdFinishedEvent += VideoAdFinished;

        // The unit IDs are chosen once here, so every later request and show uses the same phone
        // or tablet pair.
        if (IsTablet())
        {
            _bannerAdUnitId = _bannerTabletAdUnitId;
            _interstitialAdUnitId = _interstitialTabletAdUnitId;
        }
        else
        {
            _bannerAdUnitId = _bannerPhoneAdUnitId;
            _interstitialAdUnitId = _interstitialPhoneAdUnitId;
        }

        
        
        // Starts the polling loop for the network and reward labels.
        SetVideoAdNetwork();
    }

    bool IsTablet()
    {
        // Both conditions must hold: a large screen where the tablet banner doesn't fit still
        // counts as a phone.
        return MoPubUniversal.GetScreenInchSize() > 6.0f && MoPubUniversal.CanFitTabletBanner();
    }

    /// <summary>
    /// Removes the same handlers Awake added, so the static SDK events stop calling into a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        MoPubUniversal.BannerReceiveFailedEvent -= BannerReceiveFailed;
        MoPubUniversal.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
        MoPubUniversal.VideoInterstitialReceivedEvent -= VideoAdReceived;
        MoPubUniversal.InterstitialClosedEvent -= InterstitialAdClosed;
        MoPubUniversal.VideoInterstitialClosedEvent -= VideoInterstitialAdClosed;
        MoPubUniversal.InterstitialReceivedEvent -= InterstitialAdReceived;
        MoPubUniversal.VideoAdFinishedEvent -= VideoAdFinished;
    }

    void OnGUI()
    {
        float Xpos = 5;
        float Ypos =5;
        // Screens with either side at 960 pixels or more get 310×80 buttons; smaller ones get
        // 150×40.
        float width = (Screen.width >= 960 || Screen.height >= 960) ? 310 : 150;
        float height = (Screen.width >= 960 || Screen.height >= 960) ? 80 : 40;
        // Each `Ypos += yOffset` inside a Rect moves the next button down one row plus a 10-pixel
        // gap.
        float yOffset = height + 10;

        if (GUI.Button(new Rect(Xpos, Ypos, width, height), "Create Standard Banner (bottom right)"))
        {
            MoPubUniversal.CreateStandardBanner(_bannerAdUnitId, MoPubAdPos.TopRight);
        }

        if (GUI.Button(new Rect(Xpos, Ypos+=yOffset, width, height), "Destroy Banner"))
        {
            MoPubUniversal.DestroyBanner();
        }

        GUI.color = Color.green;

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Request Interstitial"))
        {
            // Requesting clears showClicked, so the countdown label stops, and resets the
            // remaining time to the current delay.
            MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
            Invoke("SetVideoAdNetwork", 1f);
            showClicked = false;
            timeToShowAd = inGameInterstitialDelay;
        }

        // Readiness is polled on every OnGUI pass, and the result only sets the colour of the next
        // button.
        isInterstitialAdReady = MoPubUniversal.IsInterstitialReady(_interstitialAdUnitId);

        if (isInterstitialAdReady)
        {
            GUI.color = Color.green;
        }
        else
        {
            GUI.color = Color.red;
        }

        // The colour set just above, green or red, is what shows whether the interstitial is
        // ready.
        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Is Interstitial ready ?"))
        {

        }

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Show Interstitial"))
        {
            // The chosen delay is copied into the shared static field, and the same value starts
            // the countdown Update shows.
            interstitialDelay = inGameInterstitialDelay;
            timeToShowAd = interstitialDelay;
            Invoke("ShowInterstitialAfterDelay", interstitialDelay);
            showClicked = true;
        }

        GUI.color = Color.white;

        // The second column is right-aligned: its left edge is the screen width minus the button
        // width and a 5-pixel margin.
        Xpos = Screen.width - width - 5;
        Ypos = 5;

        if (GUI.Button(new Rect(Xpos, Ypos, width, height), "Get video ad amount"))
        {
            MoPubUniversal.GetVideoAdsRewardAmount();
        }

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Delay +5"))
        {
            SetDelay(5);
        }

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Delay -5"))
        {
            SetDelay(-5);
        }



        GUI.color = Color.green;

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Request video interstitial"))
        {
            
            MoPubUniversal.RequestVideoInterstitial(_videoAdUnitId);

        }

        // Polled every pass, like the interstitial readiness, to colour the show video button.
        isVideoInterstitialAdReady = MoPubUniversal.IsVideoInterstitialReady(_videoAdUnitId);

        if (isVideoInterstitialAdReady)
        {
            GUI.color = Color.green;
        }
        else
        {
            GUI.color = Color.red;
        }

        if (GUI.Button(new Rect(Xpos, Ypos += yOffset, width, height), "Show video interstitial"))
        {
            MoPubUniversal.ShowVideoInterstitial(_videoAdUnitId);
        }
        
    }

    void SetVideoAdNetwork()
    {
        videoAdNetwork.text = MoPubUniversal.GetVideoAdNetowrk();
        videoAdReward.text = MoPubUniversal.GetVideoAdsRewardAmount();

        // Re-schedules itself every 0.01 s, so these labels follow the SDK values without any
        // event.
        Invoke("SetVideoAdNetwork", 0.01f);
    }

    void ShowInterstitialAfterDelay()
    {
       MoPubUniversal.ShowInterstitial(_interstitialAdUnitId);
    }

    void InterstitialReceiveFailed()
    {
    }

    void RequestInterstitialAgain()
    {
        MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
    }

    void BannerReceiveFailed()
    {
        // Retries the banner 30 seconds after a failure through RequestBannerAgain.
        Invoke("RequestBannerAgain", 30f);
    }

    void RequestBannerAgain()
    {
        MoPubUniversal.CreateStandardBanner(_bannerAdUnitId, MoPubAdPos.TopRight);
    }

    void VideoAdReceived()
    {
        // Announces the ad only once it reports ready.
        if (MoPubUniversal.IsVideoInterstitialReady(_videoAdUnitId))
        {

            InstantVideo.SetHasAd(true);

            InstantVideo.CanShowPromo(true);
        }

    }

    void InterstitialAdReceived()
    {

    }

    void InterstitialAdClosed()
    {
        // Asks for the next interstitial as soon as one closes, so another can be ready for the
        // next show.
        MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
    }

    void VideoInterstitialAdClosed()
    {
        // Likewise loads the next video ad once one closes.
        MoPubUniversal.RequestVideoInterstitial(_videoAdUnitId);
    }

    void VideoAdFinished(string status)
    {
    }

    string SetTimeLabel(float time)
    {
        // The cast truncates before dividing: 125.7 becomes 125, giving 2 minutes and 5 seconds,
        // which prints as "02:05".
        minutes = (int)time / 60;
        seconds = (int)time % 60;

        // Values under 10 get a leading zero; 100 minutes or more prints with three digits.
        if (minutes < 10)
        {
            minutesStr = "0" + minutes.ToString();
        }
        else
        {
            minutesStr = minutes.ToString();
        }

        if (seconds < 10)
        {
            secondsStr = "0" + seconds.ToString();
        }
        else
        {
            secondsStr = seconds.ToString();
        }

        allLevelTimeStr = minutesStr + ":" + secondsStr;
        return allLevelTimeStr;
    }

    void SetDelay(float val)
    {
        inGameInterstitialDelay += val;

        // The delay never goes below zero: 0 minus 5 is clamped back to 0.
        if (inGameInterstitialDelay < 0)
        {
            inGameInterstitialDelay = 0;
        }
        
        adShwodelay.text = SetTimeLabel(inGameInterstitialDelay);
        timeToShowAd = inGameInterstitialDelay;

        showClicked = false;
        // Cancels any pending show, so a delay changed after Show Interstitial doesn't still fire
        // on the old timer.
        CancelInvoke("ShowInterstitialAfterDelay");
    }

    void Update()
    {
        timePassed +=Time.deltaTime;

        // Any held key or touch resets the idle timer to zero.
        if(Input.anyKey)
        {
            timePassed = 0;
        }

        if(showClicked)
        {
            // Counts down only after Show Interstitial. It can end slightly below zero, and the
            // label then stops updating.
            if(timeToShowAd>=0)
            {
                timeToShowAd -= Time.deltaTime;
            }
        }

        timeSinceLastTouch.text = SetTimeLabel(timePassed);
        
        if(timeToShowAd >= 0)
        {
            timeToShow.text = SetTimeLabel(timeToShowAd);
        }
        
    }
}
