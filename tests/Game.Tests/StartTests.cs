/*
 * Tests the splash scene. After one step it initialises Unibiller and keeps the screen awake,
 * plays its sound after a delay and loads the next scene once. Every load request goes into a list
 * through SceneLoader, so tests can check both the scene's name and how many loads happened.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class StartTests : SceneTest
{
    readonly List<string> loaded = new List<string>();

    public StartTests()
    {
        // Recording each call means a second load would show up as a second entry.
        SceneLoader = loaded.Add;
    }

    [Fact]
    public void TheSplashPlaysItsSoundThenLoadsTheNextSceneAfterItsDelay()
    {
        StartScene start = Scenes.BuildSplash(Scenes.Game);
        Step();
        Assert.True(Unibiller.Initialised);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.False(start.SkipButton.activeSelf);
        Assert.False(start.Sound.isPlaying);
        Run(0.5f);
        Assert.True(start.Sound.isPlaying);
        // At 2.9 s nothing has loaded; by 3.1 s the next scene has.
        Run(2.4f);
        Assert.Empty(loaded);
        Run(0.2f);
        Assert.Equal(new[] { Scenes.Game }, loaded);
        Assert.Equal(Scenes.Game, Application.loadedLevelName);
        // Unity's == reports a destroyed object as null, so this checks that the splash was
        // removed.
        Assert.True(start == null);
    }

    [Fact]
    public void AfterTheTutorialSkipShowsAndLoadsTheSceneOnce()
    {
        // Once the tutorial is done, the skip button shows.
        PlayerPrefs.SetInt("TutorialDone", 1);
        StartScene start = Scenes.BuildSplash(Scenes.Game);
        Step();
        Assert.True(start.SkipButton.activeSelf);
        start.Skip();
        // Running past the normal delay after skipping must still leave a single load.
        Run(4f);
        Assert.Equal(new[] { Scenes.Game }, loaded);
    }
}
