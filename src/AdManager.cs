/*
 * Connects the game to the MoPub ad layer: it loads and reloads banner, interstitial and video
 * ads, and shows interstitials at given points. Awake registers callbacks and starts the first
 * requests; those callbacks keep ads loaded by retrying after a delay or re-requesting after a
 * close. Other code calls ShowDelayedAd or ShowAd with an optional callback. That callback is kept
 * in the shared closeAction and runs once the ad closes or fails to show. The code also sets
 * InstantVideo's flags, so its promo is hidden while an interstitial is up.
 */
using System;
using UnityEngine;


public class AdManager : MonoBehaviour
{		
	private string bannerPhoneAdUnitId = "YOUR_BANNER_PHONE_AD_UNIT_ID";
	private string bannerTabletAdUnitId = "YOUR_BANNER_TABLET_AD_UNIT_ID";

	/// <summary>
	/// Interstitial and video unit ids are static, so the static show and ready helpers can reach
	/// them without the instance.
	/// </summary>
	public static string interstitialEntryAdUnitId = "YOUR_INTERSTITIAL_ENTRY_AD_UNIT_ID";
	public static string interstitialInGameAdUnitId = "YOUR_INTERSTITIAL_INGAME_AD_UNIT_ID";
	public static string videoAdUnitId = "YOUR_VIDEO_AD_UNIT_ID";
	/// <summary>
	/// Empty until Awake picks the phone or tablet id.
	/// </summary>
	public static string bannerAdUnitId = String.Empty;

	public static float entryInterstitialDelay = 1.5f;
	public static float inGameInterstitialDelay = 1.5f;
	/// <summary>
	/// Only a stored value of exactly 1 turns ads off; a missing key reads as 0, so ads stay on by
	/// default.
	/// </summary>
	public static bool AdsEnabled
	{
		get 
		{
			int code = PlayerPrefs.GetInt("MoPubAdsEnabled", 0);
			if (code == 1)
			{
				return false;
			}

			return true;
		}
	}
	
	/// <summary>
	/// Set in Awake; the static show helpers call through it, so they fail if no AdManager has
	/// woken yet.
	/// </summary>
	public static AdManager instance;
	static bool videoAdStarted;
	public static int gameCount;
	/// <summary>
	/// Only one pending close callback is kept, and each ShowDelayedAd call that reaches a show
	/// replaces it.
	/// </summary>
	private static Action closeAction;
	public static bool internetConnected;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		
		MoPubUniversal.Init();
		
		// Banner and interstitial callbacks are hooked only when ads are on, but video callbacks
		// are always hooked, so rewarded video works either way.
		if (AdsEnabled)
		{
			MoPubUniversal.BannerReceiveFailedEvent += BannerReceiveFailed;
			MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
			MoPubUniversal.InterstitialReceivedEvent += InterstitialAdReceived;
			MoPubUniversal.InterstitialClosedEvent += InterstitialAdClosed;
			MoPubUniversal.InterstitialShowFailedEvent += InterstitialShowFailedEvent;
		}
		
		MoPubUniversal.VideoInterstitialReceivedEvent += VideoAdReceived;
		MoPubUniversal.VideoInterstitialReceiveFailedEvent += VideoAdReceiveFailed;
		MoPubUniversal.VideoInterstitialClosedEvent += VideoInterstitialAdClosed;
		MoPubUniversal.VideoAdFinishedEvent += VideoAdFinished;
		MoPubUniversal.ForceAdColonyRequestEvent += ForceAdColonyRequest;
		MoPubUniversal.ConnectionAvailableStateEvent += HandleConnectionAvailableStateEvent;
		
		internetConnected = (Application.internetReachability != NetworkReachability.NotReachable);
		if(MoPubUniversal.IsTablet())
		{
			bannerAdUnitId = bannerTabletAdUnitId;
		}else
		{
			bannerAdUnitId = bannerPhoneAdUnitId;
		}
		
		RequestEntryAd();
		// Invoke looks the method up by its string name, so renaming RequestVideoAd or any other
		// Invoke target silently stops it being called.
		Invoke("RequestVideoAd", 3f);
	}

	/// <summary>
	/// A show that fails still runs the caller's continuation, so flow is not left waiting.
	/// </summary>
	void InterstitialShowFailedEvent ()
	{
		if (closeAction != null)
			closeAction();
	}
	

	
	void HandleConnectionAvailableStateEvent (string obj)
	{
		// The native layer reports connectivity as the strings "true" or anything else.
		if (obj == "true") {
			internetConnected = true;
			TapjoySample.Connect();
		} else {
			internetConnected = false;
		}
	}

	public static bool ShouldWaitForAd()
	{
		return Device.IsConnected() && AdsEnabled;
	}

	/// <summary>
	/// Each third return from a game tries an ad and then resets the count, even if nothing was
	/// ready. The check needs the in-game unit, but ShowDelayedAd may still choose the entry unit
	/// first.
	/// </summary>
	public static void CameBackFromGame()
	{
		gameCount++;
		if(gameCount==3)
		{
			if(MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
			{
				ShowDelayedAd(null);
			}
			gameCount = 0;
		}
	}



	/// <summary>
	/// Failed banner and interstitial loads retry after 30 seconds; failed video loads retry after
	/// 10.
	/// </summary>
	void BannerReceiveFailed()
	{
		Invoke("RequestBannerAgain", 30f);
	}
	
	void RequestBannerAgain()
	{
		MoPubUniversal.CreateStandardBanner(bannerAdUnitId, MoPubAdPos.BottomCenter);
	}
	
	void InterstitialReceiveFailed()
	{
		Invoke("RequestInterstitialAgain", 30f);
	}
	
	void RequestInterstitialAgain()
	{
		// Guards against a second request for a unit that is already loaded.
		if(!MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
		{
			MoPubUniversal.RequestInterstitial(interstitialInGameAdUnitId);
		}
	}
	
	void InterstitialAdReceived()
	{
	}
	
	/// <summary>
	/// Reloads the in-game unit for next time, then rechecks video availability after 2 seconds,
	/// and only then continues the caller's flow.
	/// </summary>
	void InterstitialAdClosed()
	{
		RequestInterstitialAgain();
		
		Invoke("RefreshVideoAd", 2f);
		
		if (closeAction != null)
			closeAction();
	}
	
	void VideoAdReceiveFailed()
	{
		Invoke("RequestVideoAd", 10f);
	}
	
	void VideoAdReceived()
	{
		InstantVideo.SetHasAd(true);
		InstantVideo.CanShowPromo(true);
	}
	
	void VideoInterstitialAdClosed()
	{
		MoPubUniversal.RequestVideoInterstitial(AdManager.videoAdUnitId);
		Invoke("RefreshVideoAd", 2f);
	}

	
	void RefreshVideoAd()
	{
		if (InstantVideo.instance != null)
		{
			InstantVideo.SetHasAd(MoPubUniversal.IsVideoInterstitialReady(AdManager.videoAdUnitId));
		}
		
		InstantVideo.CanShowPromo(true);
	}
	
	void VideoAdFinished(string status)
	{
		bool result = false;
		
		// Any status other than the exact string "true" counts as not finished.
		if(status.Equals("true"))
		{
			result = true;
		}
		
		InstantVideo.HandleShowResult(result);
	}
	
	public static void ShowDelayedAd(Action onClose)
	{
		// Global.AdEnabled is a separate switch from AdsEnabled; when it is off, the callback runs
		// at once and nothing is stored.
		if (!Global.AdEnabled)
		{
			if (onClose != null)
				onClose();
			return;
		}
		
		closeAction = onClose;
		
		// The entry unit wins over the in-game unit; if neither is ready, the callback runs at
		// once instead of waiting for a close event.
		if (MoPubUniversal.IsInterstitialReady(interstitialEntryAdUnitId))
		{
			instance.ShowInterstitialEntryAd();
		}else
		if (MoPubUniversal.IsInterstitialReady(interstitialInGameAdUnitId))
		{
			instance.ShowInterstitialInGameAd();
		}else
		{
			if (onClose != null)
				onClose();
		}
	}
	
	void ShowInterstitialEntryAd()
	{
		if (!Global.AdEnabled)
			return;
		
		// Hides the video promo and blocks it until RefreshVideoAd re-allows it after the close.
		if(InstantVideo.instance!=null)
		{
			InstantVideo.instance.Hide(true);
		}
		InstantVideo.CanShowPromo(false);
		MoPubUniversal.ShowInterstitial(interstitialEntryAdUnitId);
	}
	
	void ShowInterstitialInGameAd()
	{
		if (!Global.AdEnabled)
			return;
		if(InstantVideo.instance!=null)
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
	
	void ForceAdColonyRequest()
	{
		LoadVideoAd();
	}
	
	public void ShowAd(Action onClose)
	{
		// Ads are considered only up to the level limit and never when GameCounterInRow is 2.
		// Resetting GameCounterInRowForAds in the first branch stops the second branch from
		// showing a second ad, for example with 2 wins and a count of 5. If neither branch fires,
		// onClose runs right away.
		if (Global.Lvl <= Global.LvlShowPopup && Global.GameCounterInRow != 2)
		{
			bool adShown = false;
			
			if (Global.WinGameCounterInRow >= 2)
			{
				ShowDelayedAd(onClose);
				Global.GameCounterInRowForAds = 0;
				adShown = true;
			}
			
			if (Global.GameCounterInRowForAds >= 5)
			{
				ShowDelayedAd(onClose);
				adShown = true;
			}
			
			if (!adShown && onClose != null)
				onClose();
		} else
		{
			if (onClose != null)
				onClose();
		}
	}
}
