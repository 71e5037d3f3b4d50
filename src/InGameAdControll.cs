/*
 * Draws a test overlay for the ad counter. Its first button feeds
 * AdManagerExample.CameBackFromGame and then refreshes the count label. Update writes the in-game
 * interstitial readiness as "True" or "False" every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameAdControll : MonoBehaviour {

    public Text inGameCount;
    public Text adLoaded;
    public GameObject inGameCanvas;

    public static InGameAdControll instance;

    void Awake()
    {
        instance = this;
        UpdateValue();
    }

    void UpdateValue()
    {
        inGameCount.text = AdManagerExample.gameCount.ToString();
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect((Screen.width/2)-100, 0, 200,100),"+1 InGameCount"))
        {
            AdManagerExample.CameBackFromGame();
            UpdateValue();
        }

        if (GUI.Button(new Rect((Screen.width / 2) - 100, 100, 200, 100), "Is Video NI Ready ?"))
        {
        }

    }

    void Update()
    {
        adLoaded.text = MoPubUniversal.IsInterstitialReady(AdManagerExample.interstitialInGameAdUnitId).ToString();
    }
}
