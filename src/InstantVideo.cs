/*
 * Drives a video promo button that slides onto screen only when both canShow and the static hasAd
 * are true, and slides off otherwise. SetHasAd and CanShowPromo are static, so the ad manager can
 * change state whether or not an instance exists. Clicked plays the video or shows an unavailable
 * popup. HandleShowResult credits gold coins for a completed view.
 */
using UnityEngine;
using System;

public class InstantVideo : MonoBehaviour, IClickable {

    public PopupController popupController;

    public static InstantVideo instance;
    public float xMoveOffset;
    public float yMoveOffset;
    public bool shown;
    bool isMoving;
    public GameObject targetAnchor;
    public GameObject glow;
    public ShineAdColony Shine;
    public bool canShow;
    public static bool hasAd;
    bool isVisible;


    void Awake()
    {
        instance = this;
        SetCanShow(true);
    }

    public void SetCanShow(bool canShow)
    {
        if (!canShow)
        {
            CancelInvoke("CheckStateAfterClose");
        }

        this.canShow = canShow;

        Refresh();
    }

    /// <summary>
    /// Without an instance, only hasAd is kept; the next one's Awake shows it.
    /// </summary>
    public static void SetHasAd(bool _hasAd)
    {
        hasAd = _hasAd;
        if (instance)
        {
            instance.Refresh();
        }
    }

    public void Refresh()
    {
        // Tweens only when the visibility has to change, so repeated calls don't restart a running
        // move.
        if (canShow && hasAd)
        {
            if (!isVisible)
            {
                Show();

            }

        }
        else
        {
            if (isVisible)
            {
                Hide(true);
            }
        }
    }

    public void Show()
    {
        if (glow != null)
        {
            glow.SetActive(true);
        }

        if (Shine != null)
        {
            Shine.StartShining();
        }

        isVisible = true;

        iTween.Stop(gameObject);
        // Moves to the anchor over one second with an overshoot ease, then calls
        // SetVisibleState(true).
        iTween.MoveTo(gameObject, iTween.Hash("position", targetAnchor.transform.localPosition, "time", 1f, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject, "oncomplete", "SetVisibleState", "oncompleteparams", true));

        isMoving = true;
        
    }

    void SetVisibleState(bool state)
    {
        shown = state;
        isMoving = false;

        // When a show completes, it starts any child ShineAdColony that hasn't started yet.
        if (shown)
        {
            ShineAdColony[] shines = GetComponentsInChildren<ShineAdColony>();

            for (int i = 0; i < shines.Length; i++)
            {
                if (!shines[i].started)
                {
                    shines[i].StartShining();
                }
            }
        }
    }


    public void Hide(bool instant)
    {
        if (glow != null)
        {
            glow.SetActive(false);
        }

        if (Shine != null)
        {
            Shine.StopShining();
        }

        iTween.Stop(gameObject);
        isVisible = false;
        // The hidden place is the anchor moved by xMoveOffset and yMoveOffset.
        Vector3 hiddenPosition = targetAnchor.transform.localPosition + new Vector3(xMoveOffset, yMoveOffset, 0f);

        // The animated path ends in SetVisibleState(false) after one second. The instant path
        // jumps to the hidden position and sets that state right away.
        if (!instant)
        {
            iTween.Stop(gameObject);
            iTween.MoveTo(gameObject, iTween.Hash("position", hiddenPosition, "time", 1f, "oncompletetarget", gameObject, "oncomplete", "SetVisibleState", "oncompleteparams", false));

            isMoving = true;
        }
        else
        {
            transform.localPosition = hiddenPosition;
            SetVisibleState(false);
        }

    }






    void PlayVideo()
    {
        // Clears hasAd and canShow before showing, so the promo stays hidden until RefreshVideoAd
        // runs after the video closes.
        hasAd = false;
        Hide(true);
        SetCanShow(false);

        MoPubUniversal.ShowVideoInterstitial(AdManagerExample.videoAdUnitId);
    }




    public static void CanShowPromo(bool canShow)
    {
        if (instance)
        {
            instance.SetCanShow(canShow);
        }
    }

    public static void HandleShowResult(bool result)
    {
        int earnedAmount = 2;
        // The reward amount comes from the SDK as a string. If converting it throws, for example
        // on non-numeric text, the amount falls back to 2.
        try
        {
            earnedAmount = Convert.ToInt32(MoPubUniversal.GetVideoAdsRewardAmount());
        }
        catch (Exception)
        {
            earnedAmount = 2;
        }
        // Coins are credited, and the stats bar is refreshed, only for a completed view.
        if (result ==true)
        {
            Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), earnedAmount);

            UpperBarcontroller.instance.UpdateStats();
        }
    }

    public float Clicked()
    {
        if(hasAd)
        {
            PlayVideo();
        }
        else
        {
            popupController.ShowInfoPopup("Video is not available\nat this moment.Try again later\nor check your internet connection.", null);
        }

        return 0f;
    }
}
