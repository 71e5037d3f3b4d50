/*
 * Base class for the scene tests. Its constructor resets the host and the game's static flags, so
 * state left by one test does not reach the next, and the assembly attribute runs tests one at a
 * time because those statics are shared. Helpers build wired components and text or scene objects,
 * press Escape, and read the two currency balances.
 */
using System;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and the game's statics at their start values.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Reset();
        GameController.isPause = GameController.inGame = false;
        Global.BackAction = null;
        MenuController.IsTutorial = false;
        MenuController.TutorialPage = 0;
        MenuController.CanPlayMission = true;
        MissionData.MissionToRun = 0;
        FacebookUnity.RunFromFaceBook = false;
        Clicker.lockTime = 0;
        InstantVideo.hasAd = false;
        InstantVideo.instance = null;
        AdManager.gameCount = AdManagerExample.gameCount = 0;
    }

    /// <summary>
    /// Silver is the "NormalCoins" currency and Gold the "GoldCoins" currency.
    /// </summary>
    protected static decimal Silver { get { return Unibiller.GetCurrencyBalance("NormalCoins"); } }
    protected static decimal Gold { get { return Unibiller.GetCurrencyBalance("GoldCoins"); } }

    /// <summary>Adds a script to a new object and wires it before it wakes, as a scene does.</summary>
    protected static T Make<T>(Action<T> wire = null, string name = null) where T : Component
    {
        // Without a name, the object is named after the component type.
        GameObject go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (wire != null) wire(component);
        go.SetActive(true);
        return component;
    }

    protected static void Escape()
    {
        // The Step after the key press lets the press be handled before the caller asserts.
        PressKey(KeyCode.Escape);
        Step();
    }

    protected static GameObject Obj(string name = "obj", bool active = true)
    {
        return Scenes.Obj(name, active);
    }

    protected static TextMesh Text(string name = "text")
    {
        return new GameObject(name).AddComponent<TextMesh>();
    }
}
