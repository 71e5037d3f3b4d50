/*
 * Builds the two scenes in code and returns their root script: BuildSplash sets up a StartScene
 * that names the scene to load next, and BuildGame creates a GameController and fills every
 * reference it holds with a new object or component. Obj makes a named object, parents it when a
 * parent is given, and then sets its own active flag. Add does the same, attaches one component
 * and returns that component. Program calls BuildSplash itself and calls BuildGame from its scene
 * loader when the Game scene is asked for, so each call makes a new set of objects.
 */
using UnityEngine;

/// <summary>
/// The scenes as the editor would lay them out: the game's scripts on plain objects, wired field by
/// field, with blank placeholders for art. Prefabs sit under an inactive holder, so only their
/// copies play.
/// </summary>
public static class Scenes
{
    public const string Splash = "Splash";
    public const string Game = "Game";

    public static GameObject Obj(string name, bool active = true, Component parent = null)
    {
        GameObject go = new GameObject(name);
        // Parenting comes before SetActive, so a child made with active true under an inactive
        // holder keeps its own flag on but stays inactive in the hierarchy.
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, bool active = true, Component parent = null) where T : Component
    {
        return Obj(name, active, parent).AddComponent<T>();
    }

    public static StartScene BuildSplash(string next)
    {
        StartScene start = Add<StartScene>("StartScene");
        // Program passes Scenes.Game here, which is the name its scene loader matches before
        // calling BuildGame.
        start.Scene = next;
        start.Delay = 3f;
        start.Sound = start.gameObject.AddComponent<AudioSource>();
        start.SoundDelay = 0.5f;
        start.SkipButton = Obj("SkipButton");
        return start;
    }

    public static GameController BuildGame()
    {
        GameController game = Add<GameController>("GameController");
        // Mercenary, Boss0, Boss1 and ZombieExplo are made under this holder, which is created
        // inactive.
        Transform prefabs = Obj("Prefabs", false).transform;

        game.IntroOutro = Add<IntroOutroController>("IntroOutro", false).gameObject;
        game.playercontroller = Add<PlayerController>("Player");
        game.playercontroller.tag = "Player";
        game.playercontroller.MedkitGO = Add<MedkitController>("Medkit", true, game.playercontroller);
        // The medkit needs this back-reference because HealMerc reaches MercenaryHired through it.
        game.playercontroller.MedkitGO.gameController = game;

        GUIController gui = game.guicontroller = Add<GUIController>("GUI");
        gui.BonusText = Add<TextMesh>("BonusText", true, gui);
        gui.Bonus = Obj("Bonus", false, gui);
        gui.InGameShop = Obj("InGameShop", false, gui);
        gui.PauseButton = Obj("PauseMenu", false, gui);
        gui.GameInterface = Obj("GameInterface", true, gui);
        gui.skull = Obj("Skull", false, gui);
        gui.time = Obj("Clock", false, gui);

        // Created inactive; Program's frame loop ends once this object becomes active, and then
        // Program prints its Result and Rewards.
        game.gameplayMissionStatus = Add<GameplayMissionStatus>("MissionStatus", false);
        game.gameplayMissionStatus.Result = Add<TextMesh>("Result", true, game.gameplayMissionStatus);
        game.gameplayMissionStatus.Rewards = Add<TextMesh>("Rewards", true, game.gameplayMissionStatus);
        game.hintsController = Add<HintsController>("Hints");
        game.buyItemHUDController = Add<BuyItemHUDController>("BuyItemHUD", false);
        game.buySilverHUDcontroller = Add<BuySilverHUDcontroller>("BuySilverHUD", false);

        game.Fog = Obj("Fog", false);
        game.Rain = Obj("Rain", false);
        game.Snow = Obj("Snow", false);
        game.wavemanager = Add<WaveManagerv2>("WaveManager", false);
        game.cameraController = Add<CameraController>("Camera");
        game.countingObj = Add<CountingObj>("Counting", false);
        // The message text is on the counting object itself, so Program prints it only while that
        // object is active.
        game.countingObj.text = game.countingObj.gameObject.AddComponent<TextMesh>();
        game.autoAimViewFinder = Add<AutoAimViewFinder>("AutoAimViewFinder");
        game.NormalViewFinder = Obj("NormalViewFinder");
        game.AutoAimSwitch = Obj("AutoAimSwitch");

        game.MerceneryPlaceHolder = Obj("MercenaryPlaceHolder");
        game.Mercerys = new[] { Add<MercenaryAIController>("Mercenary", true, prefabs).gameObject };
        game.Revive = Obj("Revive", false);
        game.BossSpawnPlaceHolder = Obj("BossPlaceHolder");
        game.Bosses = new[] { Add<BossController>("Boss0", true, prefabs).gameObject, Add<BossController>("Boss1", true, prefabs).gameObject };
        game.ZombieExplo = Obj("ZombieExplo", true, prefabs);

        game.GunCamera = Obj("GunCamera");
        game.showMissionComplete = Add<ShowMissionComplete>("MissionComplete", false);
        // Tutorial pages 14 to 22.
        game.TutorialPages = new GameObject[9];
        // Index 0 is named TutorialPage14, and index 8 is named TutorialPage22.
        for (int i = 0; i < game.TutorialPages.Length; i++) game.TutorialPages[i] = Obj("TutorialPage" + (i + 14), false);
        game.HealMercenaryButton = Obj("HealMercenaryButton");
        game.SkipIntroOutroButton = Obj("SkipIntroOutroButton", false);

        game.Win = game.gameObject.AddComponent<AudioSource>();
        game.Lose = game.gameObject.AddComponent<AudioSource>();
        game.LowHpSound = new[] { Add<AudioSource>("LowHp0"), Add<AudioSource>("LowHp1") };
        game.MercenaryDying = game.gameObject.AddComponent<AudioSource>();
        game.ExitPopup = Obj("ExitPopup", false);
        game.TestObjs = new GameObject[0];
        game.GrenadeHint = Obj("GrenadeHint", false);
        return game;
    }
}
