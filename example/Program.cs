using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the host's part that Unity plays: loads the splash scene, builds each scene the game asks
/// for, runs the frame loop and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameController game = null;
        EngineHost.SceneLoader = name =>
        {
            Console.WriteLine("Scene: " + name);
            if (name == Scenes.Game) game = Scenes.BuildGame();
        };

        // What the menu would have chosen: a pistol, and the first mission to survive on Easy.
        GunData.SetPrimaryWeapon(1);
        MissionData.MissionToRun = 1;
        MissionData.GameModeToRun = GameModeEnum.SurviveMode;
        MissionData.GameDifficultyToRun = GameDifficultyEnum.Easy;

        Console.WriteLine("Scene: " + Scenes.Splash);
        Scenes.BuildSplash(Scenes.Game);

        string shown = "";
        while (game == null || !game.gameplayMissionStatus.gameObject.activeSelf)
        {
            EngineHost.Step();
            if (game != null && game.guicontroller.Bonus.activeInHierarchy && shown == "")
                Console.WriteLine("Daily bonus: " + (shown = game.guicontroller.BonusText.text));
            if (game != null && game.countingObj.gameObject.activeSelf && game.countingObj.text.text != shown)
                Console.WriteLine("Message: " + (shown = game.countingObj.text.text));
        }

        Console.WriteLine("Result: " + game.gameplayMissionStatus.Result.text);
        Console.WriteLine("Rewards: " + game.gameplayMissionStatus.Rewards.text.Replace("\n", ", "));
        Console.WriteLine("Silver: " + Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()));
        Console.WriteLine("Gold: " + Unibiller.GetCurrencyBalance(CurrencyEnum.GoldCoins.ToString()));
    }
}
