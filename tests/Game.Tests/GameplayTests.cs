/*
 * Runs full game scenes built by Scenes.BuildGame. Play sets the primary weapon and the static
 * MissionData choices, builds the scene, sets the intro flag, and steps one frame so the game has
 * started before a test acts. Tests then change player, gun, kill-count or timer fields, advance
 * time, and read the results from static state such as GameController.inGame, Global counters and
 * Time.timeScale, and from the Silver and Gold balances. Result returns the mission status text
 * only while its panel is active, so an empty string means no result is shown yet.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class GameplayTests : SceneTest
{
    // The game scene as the example builds it, after its first frame.
    static GameController Play(GameModeEnum mode = GameModeEnum.KillMode, int mission = 1, bool intro = false)
    {
        // The MissionData values must be set before BuildGame and the first Step, which is when
        // the tests expect the game to read them.
        GunData.SetPrimaryWeapon(1);
        MissionData.MissionToRun = mission;
        MissionData.GameModeToRun = mode;
        MissionData.GameDifficultyToRun = GameDifficultyEnum.Easy;
        GameController game = Scenes.BuildGame();
        // The flag is set after building but before the first Step, so it takes effect on that
        // frame.
        game.TurnOnIntro = intro;
        Step();
        return game;
    }

    static string Result(GameController game)
    {
        return game.gameplayMissionStatus.gameObject.activeSelf ? game.gameplayMissionStatus.Result.text : "";
    }

    [Fact]
    public void StartCreatesTestObjectsClaimsTheDailyRewardAndWaitsWhilePaused()
    {
        // Pausing before the build keeps the game from starting; inGame stays false until the
        // pause is lifted and a frame passes.
        GameController.isPause = true;
        GameController game = Scenes.BuildGame();
        GameObject test = new GameObject("Test") { tag = "Test" };
        // The object is placed under the parent of the first Mercerys entry and listed in
        // TestObjs; after 0.5 s it is still found by tag.
        test.transform.parent = game.Mercerys[0].transform.parent;
        game.TestObjs = new[] { test };
        Run(0.5f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Test"));
        // "Silver x2" shows that the daily reward was claimed during start, which is also why
        // CanGetDailyReward is then false.
        Assert.Equal("Silver x2", game.guicontroller.BonusText.text);
        Assert.False(DailyRewardController.CanGetDailyReward());
        Assert.False(GameController.inGame);
        GameController.isPause = false;
        Step();
        Assert.True(GameController.inGame);
    }

    [Theory]
    [InlineData(GameModeEnum.KillMode)]
    [InlineData(GameModeEnum.SurviveMode)]
    [InlineData(GameModeEnum.KillBoss)]
    public void LoadingSetsTheModesGoalAndTheBossModeWinsWhenTheBossDies(GameModeEnum mode)
    {
        GameController game = Play(mode, 3);
        // The skull goal icon shows in the kill and boss modes, and the time goal only in survive
        // mode.
        Assert.Equal(mode != GameModeEnum.SurviveMode, game.guicontroller.skull.activeSelf);
        Assert.Equal(mode == GameModeEnum.SurviveMode, game.guicontroller.time.activeSelf);
        Assert.Equal(3, game.wavemanager.Mission);
        if (mode == GameModeEnum.KillMode) Assert.Equal(20, game.EnemyToKill);
        // Mission 3 survive time is 50 s; the lower bound allows for the first frame already being
        // subtracted.
        if (mode == GameModeEnum.SurviveMode) Assert.InRange(game.TimeToSurvive, 49.9f, 50f);
        if (mode != GameModeEnum.KillBoss) return;
        Assert.Equal("Boss1", game.BossToKill.name);
        Run(1f);
        Assert.True(GameController.inGame && !GameController.isPause);
        // Setting the boss's HP to 0 leads to "Mission complete!" within 1.7 s.
        game.BossToKill.HP = 0;
        Run(1.7f);
        Assert.Equal("Mission complete!", Result(game));
    }

    [Fact]
    public void MissionZeroRunsSevenAndTheWeatherAndMercenaryFollowTheMission()
    {
        PlayerPrefs.SetInt("MercenaryHired", 1);
        GameController game = Play(GameModeEnum.KillMode, 0);
        // Mission 0 runs as mission 7, and a hired mercenary is placed under MerceneryPlaceHolder
        // and linked back to this game.
        Assert.Equal(7, game.Mission);
        Assert.Equal(game.MerceneryPlaceHolder.transform, game.MercenaryHired.transform.parent);
        Assert.Same(game, game.MercenaryHired.gameController);

        // Reset clears the first scene; Rain is switched on and MissionToRun is changed after the
        // build but before the first Step, so mission 5's weather must be applied on that frame.
        Reset();
        PlayerPrefs.SetInt("MercenaryHired", 0);
        GameController.isPause = false;
        game = Scenes.BuildGame();
        game.Rain.SetActive(true);
        MissionData.MissionToRun = 5;
        Step();
        Assert.True(game.Fog.activeSelf && game.Snow.activeSelf);
        Assert.False(game.Rain.activeSelf);
        Assert.Null(game.MercenaryHired);
    }

    [Fact]
    public void KillModeAnnouncesEachCountFromFiveOnce()
    {
        GameController game = Play(GameModeEnum.KillMode);
        // Mission 1 needs 10 kills: 5 kills leaves "5 zombies left!", and 9 kills leaves the
        // singular "1 zombie left!".
        game.EnemyKilled = 5;
        Step();
        Assert.Equal("5 zombies left!", game.countingObj.text.text);
        // The hidden announcement stays hidden on the next frame, so the same count is not
        // announced twice.
        game.countingObj.gameObject.SetActive(false);
        Step();
        Assert.False(game.countingObj.gameObject.activeSelf);
        game.EnemyKilled = 9;
        Step();
        Assert.Equal("1 zombie left!", game.countingObj.text.text);
    }

    [Fact]
    public void SurviveModeCountsSecondsAndWinsWhenTimeRunsOut()
    {
        GameController game = Play(GameModeEnum.SurviveMode);
        game.TimeToSurvive = 2.5f;
        // 2.5 s shows as "2 seconds left!", in whole seconds.
        Step();
        Assert.Equal("2 seconds left!", game.countingObj.text.text);
        // 4.2 s leaves room for both the 2.5 s timer and the delay before the result.
        Run(4.2f);
        Assert.Equal("Mission complete!", Result(game));
    }

    [Fact]
    public void DeathWithFiveGoldOffersAReviveThatCostsFive()
    {
        Unibiller.CreditBalance("GoldCoins", 5);
        GameController game = Play();
        int grenades = Global.Grenade;
        // Any HP at or below 0.5 counts as death; with 5 gold the revive offer opens and time
        // freezes.
        game.playercontroller.HP = 0.5f;
        Step();
        Assert.True(game.Revive.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Accepting takes all 5 gold, restores 100 HP, adds one grenade and unfreezes time.
        game.ReviveOk();
        Assert.Equal(0, Gold);
        Assert.Equal(100, game.playercontroller.HP);
        Assert.Equal(grenades + 1, Global.Grenade);
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.Revive.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeathLosesAtOnceWithoutGoldOrWhenTheReviveIsCancelled(bool cancel)
    {
        if (cancel) Unibiller.CreditBalance("GoldCoins", 5);
        GameController game = Play();
        game.playercontroller.HP = 0.5f;
        Step();
        // Cancelling the offer fails the mission like having no gold, but the 5 gold is kept and
        // no silver is paid.
        if (cancel) game.ReviveCancel();
        Step();
        Assert.Equal("Mission failed!", Result(game));
        Assert.True(game.Lose.isPlaying);
        Assert.Equal(0, Silver);
        Assert.Equal(cancel ? 5 : 0, Gold);
        Assert.Equal(LastGame.LOST, Global.LastGameStatus);
    }

    [Theory]
    [InlineData(100f, 350)]
    [InlineData(80f, 300)]
    [InlineData(60f, 250)]
    [InlineData(50f, 200)]
    public void AKillModeWinShowsAfterADelayAndPaysSilverByRemainingHpTimesTheDailyBonus(float hp, int silver)
    {
        GameController game = Play();
        game.playercontroller.HP = hp;
        game.EnemyKilled = 10;
        // The result waits about 1.5 s: still empty at 1.4 s, shown with 1 gold and the silver at
        // 1.6 s.
        Run(1.4f);
        Assert.Equal("", Result(game));
        Run(0.2f);
        Assert.Equal(silver, Silver);
        Assert.Equal(1, Gold);
        Assert.Equal("Silver x" + silver + "\nGold x1", game.gameplayMissionStatus.Rewards.text);
    }

    [Fact]
    public void TheEndSavesGunsArmorAndCountersAndFinishesTheTutorial()
    {
        GunData.SetSecondaryWeapon(3);
        MenuController.IsTutorial = true;
        GameController game = Play();
        PlayerController player = game.playercontroller;
        // On saving, Ammo and AmmoTotal are added together: 40 + 7 = 47; the secondary gun, left
        // untouched, saves 90.
        player.PrimaryGun.AmmoTotal = 40;
        player.PrimaryGun.Ammo = 7;
        player.PrimaryGun.OVERHEATED = 12;
        player.ARMOR = 33;
        game.Headshots = 4;
        game.EnemyKilled = 10;
        // At 1.6 s armor, kills, headshots, missions done and the TutorialDone pref are all saved.
        Run(1.6f);
        Assert.Equal(47, GunData.GetGunAmmo(1));
        Assert.Equal(12, GunData.GetGunOVERHEATED(1));
        Assert.Equal(90, GunData.GetGunAmmo(3));
        Assert.Equal(33, Global.Armor);
        Assert.Equal(10, Global.ZombieKilledTotal);
        Assert.Equal(4, Global.Headshots);
        Assert.Equal(1, Global.MissionSDone);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
    }

    [Fact]
    public void AFacebookRunGoesStraightToTheRewards()
    {
        // With RunFromFaceBook set, the game leaves play and shows "Mission complete!" within 1.6
        // s without any kills.
        FacebookUnity.RunFromFaceBook = true;
        GameController game = Play();
        Run(1.6f);
        Assert.False(GameController.inGame);
        Assert.Equal("Mission complete!", Result(game));
    }

    [Fact]
    public void BackKeyClosesTheTopmostLayerThenTogglesPause()
    {
        GameController game = Play();
        PopupController popups = new GameObject("Popups").AddComponent<PopupController>();
        popups.AppRater = new GameObject("AppRater");
        bool ran = false;
        Global.BackAction = () => ran = true;
        game.Revive.SetActive(true);
        game.guicontroller.InGameShop.SetActive(true);
        game.buySilverHUDcontroller.gameObject.SetActive(true);

        // Each Escape closes one layer, in this order: AppRater, then the BackAction (run once and
        // cleared), Revive, the in-game shop and the buy-silver HUD, and only after that the pause
        // toggle.
        Escape();
        Assert.False(popups.AppRater.activeSelf);
        Assert.False(ran);
        Escape();
        Assert.True(ran);
        Assert.Null(Global.BackAction);
        Escape();
        Assert.False(game.Revive.activeSelf);
        // Time is frozen again before each of these Escapes to match the state a real open panel
        // leaves.
        Time.timeScale = 0;
        Escape();
        Assert.False(game.guicontroller.InGameShop.activeSelf);
        Time.timeScale = 0;
        Escape();
        Assert.False(game.buySilverHUDcontroller.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // isPause is cleared so the next two Escapes show the pause toggling on and off, with
        // timeScale 0 and then 1.
        GameController.isPause = false;
        Escape();
        Assert.True(game.guicontroller.PauseButton.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Escape();
        Assert.False(game.guicontroller.PauseButton.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseAndResumeStepTheTutorialAndTheGrenadeHintKeepsTimeFrozen()
    {
        MenuController.IsTutorial = true;
        MenuController.TutorialPage = 19;
        GameController game = Play();
        game.guicontroller.InGameShop.SetActive(true);
        // While the in-game shop is open, the pause button does nothing: time stays at 1 and the
        // page is unchanged.
        game.PauseButton();
        Assert.Equal(1, Time.timeScale);
        game.guicontroller.InGameShop.SetActive(false);
        // Pausing moves tutorial page 19 to 20 and freezes time.
        game.PauseButton();
        Assert.Equal(20, MenuController.TutorialPage);
        Assert.Equal(0, Time.timeScale);
        game.GrenadeHint.SetActive(true);
        // Resuming from page 20 jumps to 22; with the grenade hint active, time stays frozen and
        // the pause button stays hidden.
        game.ResumeButton();
        Assert.Equal(22, MenuController.TutorialPage);
        Assert.Equal(0, Time.timeScale);
        Assert.False(game.guicontroller.PauseButton.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExitLosesTheMissionOrAsksFirstInTheTutorial(bool tutorial)
    {
        MenuController.IsTutorial = tutorial;
        GameController game = Play();
        // Outside the tutorial, exit fails the mission at once; in it, ExitPopup opens instead,
        // and Escape closes it either way.
        game.ExitButton();
        Step();
        Assert.Equal(tutorial ? "" : "Mission failed!", Result(game));
        Assert.Equal(tutorial, game.ExitPopup.activeSelf);
        Escape();
        Assert.False(game.ExitPopup.activeSelf);
    }

    [Fact]
    public void TheIntroPlaysForItsLengthThenStartsTheMission()
    {
        GameController game = Play(GameModeEnum.SurviveMode, intro: true);
        Assert.False(GameController.inGame);
        Assert.True(game.IntroOutro.activeSelf && game.SkipIntroOutroButton.activeSelf);
        Assert.False(game.playercontroller.gameObject.activeSelf);
        // The intro lasts 5 s: the player stays hidden and the game does not start at 4.9 s, then
        // both happen by 5.1 s.
        Run(4.9f);
        Assert.False(GameController.inGame);
        Run(0.2f);
        Assert.True(GameController.inGame && game.playercontroller.gameObject.activeSelf);
    }

    [Fact]
    public void SkippingTheIntroStartsTheMissionAtOnceAndOnlyOnce()
    {
        GameController game = Play(GameModeEnum.SurviveMode, intro: true);
        // Escape skips the intro, starting the mission at once.
        Escape();
        Assert.True(GameController.inGame);
        Assert.False(game.IntroOutro.activeSelf);
        Run(6f);
        // About 24 s remain after 6 s, so the timer started from 30 at the skip and was not
        // restarted when the 5 s intro time passed.
        Assert.InRange(game.TimeToSurvive, 23.9f, 24.1f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AWonMissionsOutroLeadsToTheRewardsAlsoWhenSkipped(bool skip)
    {
        GameController game = Play(GameModeEnum.KillMode, intro: true);
        // The opening intro is skipped so that the win below plays the outro.
        game.SkipIntroOutro();
        game.EnemyKilled = 10;
        Step();
        Assert.True(game.showMissionComplete.gameObject.activeSelf && game.Win.isPlaying);
        // The mission-complete banner gives way to the outro at 2.1 s.
        Run(2.1f);
        Assert.True(game.IntroOutro.activeSelf && game.SkipIntroOutroButton.activeSelf);
        Assert.False(game.showMissionComplete.gameObject.activeSelf);
        if (skip) Escape();
        else Run(4.9f);
        // Skipping brings the GUI back at once, while the full 4.9 s outro leaves it hidden at
        // that point; either way the result and 350 silver follow.
        Assert.Equal(skip, game.guicontroller.gameObject.activeSelf);
        Run(skip ? 1.6f : 1.7f);
        Assert.Equal("Mission complete!", Result(game));
        Assert.Equal(350, Silver);
    }

    [Fact]
    public void ReloadAndBuyAmmoActOnTheCurrentWeaponAndNotWhileTimeIsFrozen()
    {
        GunData.SetSecondaryWeapon(2);
        GameController game = Play();
        GunController gun = game.playercontroller.SecondaryGun;
        game.playercontroller.weaponenum = WeaponEnum.Secondary;
        // Emptying both guns shows that Reload fills only the current, secondary gun.
        game.playercontroller.PrimaryGun.Ammo = gun.Ammo = 0;
        game.Reload();
        Assert.Equal(30, gun.Ammo);
        Assert.Equal(30, gun.AmmoTotal);
        Assert.Equal(0, game.playercontroller.PrimaryGun.Ammo);
        Unibiller.CreditBalance("NormalCoins", 100);
        // With time frozen BuyAmmo does nothing; at normal speed it spends all 100 silver to raise
        // AmmoTotal from 30 to 90.
        Time.timeScale = 0;
        game.BuyAmmo();
        Assert.Equal(30, gun.AmmoTotal);
        Time.timeScale = 1;
        game.BuyAmmo();
        Assert.Equal(90, gun.AmmoTotal);
        Assert.Equal(0, Silver);
    }

    [Fact]
    public void SkipOverheatPaysTheHeatsCostOnlyWhenTheSilverCoversIt()
    {
        GameController game = Play();
        GunController gun = game.playercontroller.PrimaryGun;
        gun.OVERHEATED = 10;
        // A heat of 10 costs 20: with no silver the call returns the cost but leaves the heat, and
        // with 25 silver it clears the heat and leaves 5.
        Assert.Equal(20, game.SkipOverheat());
        Assert.Equal(10, gun.OVERHEATED);
        Unibiller.CreditBalance("NormalCoins", 25);
        Assert.Equal(20, game.SkipOverheat());
        Assert.Equal(0, gun.OVERHEATED);
        Assert.Equal(5, Silver);
    }

    [Fact]
    public void HealMercenaryUsesAMedkitAndLowHpSoundPlaysOneClip()
    {
        PlayerPrefs.SetInt("MercenaryHired", 1);
        GameController game = Play();
        game.MercenaryHired.HP = 10;
        // Healing brings the mercenary from 10 to 100 HP and leaves 2 medkits.
        game.HealMercenary();
        Assert.Equal(100, game.MercenaryHired.HP);
        Assert.Equal(2, Global.Medkit);
        game.PlayLowHpSound();
        // Only one of the LowHpSound sources may play at a time.
        Assert.Single(game.LowHpSound, s => s.isPlaying);
    }

    [Fact]
    public void EndingTheMissionClearsShootingDownObjectsAndStopsEveryEnemy()
    {
        GameController game = Play();
        // Eleven wrecks are created so the test can see which of them are kept in the list and
        // removed at the end.
        ShootingDownObject[] wrecks = new ShootingDownObject[11];
        for (int i = 0; i < wrecks.Length; i++)
            wrecks[i] = Make<ShootingDownObject>(w => w.gameController = game);
        GameObject plain = new GameObject("plain");
        // The plain object has no ShootingDownObject, so it is left out of the list.
        game.AddShootingDownObjects(plain);
        EnemyController enemy = Make<EnemyController>();
        // The null entry checks that stopping enemies skips empty slots.
        game.wavemanager.EnemysOnMap = new[] { enemy.gameObject, null };
        Step();
        Assert.Equal(wrecks[9].gameObject, game.ShootingDownObjects[9]);
        Assert.DoesNotContain(plain, game.ShootingDownObjects);

        game.EnemyKilled = 10;
        Step();
        // The first wreck is gone after the win while the eleventh and the plain object remain.
        Assert.True(wrecks[0] == null && wrecks[10] != null && plain != null);
        Assert.Equal(0, enemy.HP);
        Assert.Equal(EnemyAI.Stop, enemy.AI);
        Assert.True(enemy.Dissolving);
        Assert.False(game.wavemanager.gameObject.activeSelf);
        // The stopped enemy dissolves and is destroyed between 2.8 and 3.1 s.
        Run(2.8f);
        Assert.True(enemy != null);
        Run(0.3f);
        Assert.True(enemy == null);
    }
}
