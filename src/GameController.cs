/*
 * Runs one mission scene from start to reward screen. Start waits out any pause, then either plays
 * the intro, which hands off to StartMission, or calls StartMission directly. StartMission loads
 * mission settings, weather and the hired mercenary and sets inGame. Each frame, Update then
 * checks the mode's win condition and the player's HP. A win or loss calls StopGame, which sets
 * isPause and so halts that per-frame logic, and then reaches the EndGame coroutine, possibly
 * through the outro. EndGame settles stats and coins. The static inGame, InShop and isPause flags
 * are shared with other classes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameController : MonoBehaviour {
    public bool TurnOnIntro = false;
    public GameObject IntroOutro;
    /// <summary>
    /// Static, so other classes read it without a reference; Update runs mission logic only while
    /// it is true and isPause is false.
    /// </summary>
    public static bool inGame = false;

    public static bool InShop = false;
    /// <summary>
    /// Set true by StopGame. Start also waits on it before launching the intro or mission.
    /// </summary>
    public static bool isPause = false;
     
    public PlayerController playercontroller;
    public GUIController guicontroller;
    public GameplayMissionStatus gameplayMissionStatus;
    public HintsController hintsController;
    public BuyItemHUDController buyItemHUDController;
    public BuySilverHUDcontroller buySilverHUDcontroller;

    // WeatherIt
    public GameObject Fog;
    public GameObject Rain;
    public GameObject Snow;

    //Wave Manager
    public WaveManagerv2 wavemanager;

    //GameMode
    public int Mission = 7;
    /// <summary>
    /// Copied from MissionData in LoadMission and selects which win check UpdateRequiremen applies.
    /// </summary>
    public GameModeEnum gamemode = GameModeEnum.NA;
    public GameDifficultyEnum difficulty = GameDifficultyEnum.NA;

    public int EnemyToKill = 0;
    /// <summary>
    /// Seconds remaining; counted down in Update whenever the mission runs, whatever the mode, but
    /// only SurviveMode tests it.
    /// </summary>
    public float TimeToSurvive = 0f;

    public CameraController cameraController;
    public CountingObj countingObj;
    public AutoAimViewFinder autoAimViewFinder;
    public GameObject NormalViewFinder;
    public GameObject AutoAimSwitch;
    // rewards
    public int Exp = 0;

    // msg for time2die/toSurvive
    private int Msg = 0;

    // for gameplaystatus
    public int EnemyKilled = 0;
    public int Headshots = 0;
    public int CriticalHits = 0;

    // GameObject
    #region GAMEOBJ
    // mercenary 
    public GameObject MerceneryPlaceHolder;
    public GameObject[] Mercerys;
    public MercenaryAIController MercenaryHired = null;
    public GameObject Revive;

    // boss
    public GameObject BossSpawnPlaceHolder;
    public GameObject[] Bosses;
    public BossController BossToKill = null;

    // Shooting down objectsSSSS
    public GameObject[] ShootingDownObjects;
    #endregion

    // gun cam
    public GameObject GunCamera;

    public ShowMissionComplete showMissionComplete;
    public GameObject[] TutorialPages;
    public GameObject HealMercenaryButton;
    public GameObject SkipIntroOutroButton;
    
    #region SOUND
    
    public AudioSource Win;
    public AudioSource Lose;
    public AudioSource[] LowHpSound;
    public AudioSource MercenaryDying;
    
    #endregion

    public GameObject ExitPopup;
    public GameObject[] TestObjs;
    public GameObject GrenadeHint;

    public GameObject ZombieExplo;
    /// <summary>
    /// Tracks which cinematic is playing so SkipIntroOutro knows whether to jump to the mission or
    /// to the end screen.
    /// </summary>
    IntroOutroEnum introOutroEnum;

    // daily login reward from MenuController
    public DailyRewardEnum dailyReward = DailyRewardEnum.Nope;

    public bool CanPause = true;

    public bool resumetointro = false;
	
	/// <summary>
	/// Coroutine so it can wait across frames while isPause is true. A run flagged by
	/// FacebookUnity.RunFromFaceBook skips play entirely and goes straight to the reward screen.
	/// </summary>
	IEnumerator Start () 
    {
        // Each object in TestObjs is spawned at the origin with this object's local rotation.
        Application.targetFrameRate = 30;

        // create test object
        for (int i = 0; i < TestObjs.Length; i++)
        {
            Instantiate(TestObjs[i], Vector3.zero, transform.localRotation);
        }
        
        Global.BackAction = null;
        HealMercenaryButton.SetActive(false);

        if (FacebookUnity.RunFromFaceBook)
        {
            StartCoroutine("EndGame");
            yield break;
        }

        // A reward is claimed once here; the matching multiplier is applied only when EndGame
        // runs.
        if (DailyRewardController.CanGetDailyReward())
        {
            dailyReward = (DailyRewardEnum)DailyRewardController.GetRewardNo();
            DailyRewardController.GetReward();

            switch (dailyReward)
            {
                case DailyRewardEnum.Day1: guicontroller.BonusText.text = "Silver x2"; break;
                case DailyRewardEnum.Day2: guicontroller.BonusText.text = "XP x2"; break;
                case DailyRewardEnum.Day3: guicontroller.BonusText.text = "Silver x3"; break;
                case DailyRewardEnum.Day4: guicontroller.BonusText.text = "XP x3"; break;
                case DailyRewardEnum.Day5: guicontroller.BonusText.text = "Silver+XP x4"; break;
            }

            guicontroller.Bonus.SetActive(true);
        }

        // Yields a frame at a time until isPause is false, so setup waits while the game is
        // paused.
        while (GameController.isPause)
        {
            yield return null;
        }

        // turn off intro outro gui gun cam
        guicontroller.gameObject.SetActive(false);
        gameplayMissionStatus.gameObject.SetActive(false);

        // With TurnOnIntro set, the intro plays first and starts the mission when it ends.
        if (TurnOnIntro)
            StartIntro();
        else
            StartMission();
	}

    /// <summary>
    /// Enables the wave manager explicitly, since StartMission leaves it off during the tutorial.
    /// </summary>
    public void StartAfterTurorial()
    {
        StartMission();
        StartWaveManager();
    }

    public void StartIntro()
    {
        // Uses += onto the delegate that Start cleared, so Escape during the intro skips it once
        // and then clears itself.
        Global.BackAction += () => { SkipIntroOutro(); Global.BackAction = null; };

        // turn off intro outro gui gun cam
        guicontroller.gameObject.SetActive(false);
        gameplayMissionStatus.gameObject.SetActive(false);

        introOutroEnum = IntroOutroEnum.INTRO;
        // Stop all sushing gameobject
        playercontroller.gameObject.SetActive(false);
        SkipIntroOutroButton.SetActive(true);

        GunCamera.SetActive(false);

        IIntroOutro introoutro = (IIntroOutro)IntroOutro.GetComponent(typeof(IIntroOutro));

        // Intro returns how long it lasts; the mission starts after that many seconds unless
        // SkipIntroOutro cancels the pending call.
        float wait = introoutro.Intro();

        Invoke("StartMission", wait);

        if (MenuController.IsTutorial)
        {
            // Tutorial waves start on their own timer because StartMission does not enable the
            // wave manager in the tutorial.
            Invoke("StartWaveManager", 11f);
        }
    }

    /// <summary>
    /// Plays the win sound with the mission-complete banner, then gives the banner two seconds
    /// before the outro cinematic replaces it.
    /// </summary>
    void StartOutro()
    {
        showMissionComplete.Show();
        Win.Play();
        Invoke("StartOutro2", 2f);
    }

    void StartOutro2()
    {
        Global.BackAction = () => { SkipIntroOutro(); Global.BackAction = null; };
        showMissionComplete.gameObject.SetActive(false);

        introOutroEnum = IntroOutroEnum.OUTRO;
        // Stop all sushing gameobject
        playercontroller.gameObject.SetActive(false);
        SkipIntroOutroButton.SetActive(true);

        // turn off gui
        guicontroller.gameObject.SetActive(false);
        gameplayMissionStatus.gameObject.SetActive(false);

        GunCamera.SetActive(false);

        IIntroOutro introoutro = (IIntroOutro)IntroOutro.GetComponent(typeof(IIntroOutro));

        float wait = introoutro.Outro();

        // As with the intro, the outro's returned length sets the delay before the reward screen.
        Invoke("StartEndGame", wait);
    }

    /// <summary>
    /// Restores the GUI and clears the back action left by the outro before the reward coroutine
    /// runs.
    /// </summary>
    void StartEndGame()
    {
        Global.BackAction = null;
        guicontroller.gameObject.SetActive(true);
        
        introOutroEnum = IntroOutroEnum.NOPE;
        SkipIntroOutroButton.SetActive(false);


        StartCoroutine(EndGame());
    }

    /// <summary>
    /// Reached from the intro timer, a skipped intro, the tutorial or Start. Setting inGame last
    /// means Update begins checking goals only after the mission is fully set up.
    /// </summary>
    void StartMission()
    {
        Global.BackAction = null;
        introOutroEnum = IntroOutroEnum.NOPE;
        
        // Start all sushing gameobject
        playercontroller.gameObject.SetActive(true);

        SkipIntroOutroButton.SetActive(false);
        
        GunCamera.SetActive(true);
        
        // A fresh array of ten empty slots for each mission; AddShootingDownObjects fills it and
        // StopGame destroys what it holds.
        ShootingDownObjects = new GameObject[10];

        guicontroller.gameObject.SetActive(true);
        gameplayMissionStatus.gameObject.SetActive(false);

        // LoadMission must run first: SetWeather reads the Mission number it sets.
        LoadMission();
        SetWeather();
        LoadMercenary();

        if (!MenuController.IsTutorial)
        {
            wavemanager.gameObject.SetActive(true);
        }
        inGame = true;
    }

    void StartWaveManager()
    {
        wavemanager.gameObject.SetActive(true);
    }

	/// <summary>
	/// Escape is handled even while timeScale is 0, since Update still runs when time is frozen.
	/// </summary>
	void Update () 
    {
        #region ESCAPE
        // Only the first matching case acts per press, in this priority: rating popup, registered
        // back action, revive offer, shop, silver purchase, pause, then resume.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            if (PopupController.instance != null && PopupController.instance.AppRater != null && PopupController.instance.AppRater.activeSelf)
            {
                PopupController.instance.AppRater.SetActive(false);
            }
            else if (Global.BackAction != null)
            {
                // Cleared after calling so a one-shot action cannot fire again on the next press.
                Global.BackAction();
                Global.BackAction = null;
            }
            else if (Revive.activeSelf)
            {
                ReviveCancel();
            }
            else if (guicontroller.InGameShop.activeSelf)
            {
                guicontroller.InGameShop.SetActive(false);
                Time.timeScale = 1;
            }
            else if (buySilverHUDcontroller.gameObject.activeSelf)
            {
                buySilverHUDcontroller.gameObject.SetActive(false);
                Time.timeScale = 1;
            }
            else if (!guicontroller.PauseButton.activeSelf)
            {
                if (!GameController.isPause)
                {
                    PauseButton();
                }
            }
            else
            {
                ResumeButton();
            }
        }
        #endregion

        if (MenuController.IsTutorial)
        {
            if (MenuController.TutorialPage >= 14)
            {
                for (int i = 0; i < TutorialPages.Length; i++)
                {
                    // Tutorial pages from 14 up map onto TutorialPages, e.g. TutorialPage 16 shows
                    // only TutorialPages[2] and hides the rest.
                    TutorialPages[i].SetActive(i == MenuController.TutorialPage - 14);
                }
            }
        }
        if ((!isPause) && inGame)
        {
            // Time.deltaTime is scaled, so the countdown stops while timeScale is 0.
            TimeToSurvive -= Time.deltaTime;

            #region GAME LOGIC

            UpdateRequiremen();

            #endregion
        }
	}

    /// <summary>
    /// Called every frame while in game. A goal met here calls StopGame, which sets isPause, so the
    /// win path runs only once.
    /// </summary>
    void UpdateRequiremen()
    {   
        switch (gamemode)
        {
            case GameModeEnum.KillMode:
                // Msg holds the last count announced, so each count up to 5 is shown once, e.g.
                // EnemyToKill 20 and 16 killed announce "4 zombies left!" a single time.
                if ((EnemyToKill - EnemyKilled) <= 5 && Msg != EnemyToKill - EnemyKilled)
                {
                    Msg = EnemyToKill - EnemyKilled;
                    if ((EnemyToKill - EnemyKilled) == 1)
                        countingObj.text.text = (EnemyToKill - EnemyKilled).ToString() + " zombie left!";
                    else
                        countingObj.text.text = (EnemyToKill - EnemyKilled).ToString() + " zombies left!";
                        // Runs for both singular and plural, since the else covers only the text
                        // assignment above it.
                        countingObj.Show();
                }

                if (EnemyKilled >= EnemyToKill )
                {
                    StopGame();
                    EndWonMission();
                }
                break;
            case GameModeEnum.SurviveMode:
                // The cast truncates, e.g. 4.7 seconds shows as 4, and the last half second
                // announces "0 seconds left!".
                if (TimeToSurvive <= 5 && Msg != (int)TimeToSurvive)
                {
                    Msg = (int)TimeToSurvive;
                    if ((int)TimeToSurvive == 1)
                        countingObj.text.text = ((int)TimeToSurvive).ToString() + " second left!";
                    else
                        countingObj.text.text = ((int)TimeToSurvive).ToString() + " seconds left!";
                    countingObj.Show();
                }

                if (TimeToSurvive <= 0 )
                {
                    StopGame();
                    EndWonMission();
                }
                break;
            // BossToKill is set only when LoadMission spawned a boss, so this stays false in other
            // setups.
            case GameModeEnum.KillBoss:
                if (BossToKill != null && BossToKill.HP <= 0)
                {
                    StopGame();
                    EndWonMission();
                }
                break;
        }

        // Checked after the win tests, in every mode.
        if ((int)playercontroller.HP <= 0)
        {
            Dead();
        }

    }


    #region Buttons
    // pause btn
    public void PauseButton()
    {
        // Pause is refused while the in-game shop is open.
        if (!guicontroller.InGameShop.activeSelf)
        {
            if (MenuController.IsTutorial && MenuController.TutorialPage == 19)
            {
                MenuController.TutorialPage = 20;
            }
            Time.timeScale = 0;
            guicontroller.PauseButton.SetActive(true);
        }
    }

    // resume btn
    public void ResumeButton()
    {
        // These run in sequence, so from page 20 one resume advances the tutorial to 22.
        if (MenuController.IsTutorial && MenuController.TutorialPage == 20)
        {
            MenuController.TutorialPage = 21;
        }

        if (MenuController.IsTutorial && MenuController.TutorialPage == 21)
        {
            MenuController.TutorialPage = 22;
        }

        // Time stays frozen while the grenade hint is showing.
        if (!GrenadeHint.activeSelf)
        {
            Time.timeScale = 1;
        }
        guicontroller.PauseButton.SetActive(false);
    }

    // exit btn
    public void ExitButton()
    {
        if (!MenuController.IsTutorial)
        {
            // Zero HP makes EndGame treat the exit as a loss with no coin reward.
            playercontroller.HP = 0;
            Time.timeScale = 1;
            StopGame();

            StartCoroutine(EndGame());
        }
        else
        {
            ExitPopup.SetActive(true);
            // In the tutorial the exit popup is shown instead, and Escape closes it.
            Global.BackAction = () => { Global.BackAction = null; ExitPopup.SetActive(false); };
        }
    }

    #endregion

    #region Player Controll

    // For player
    void Dead()
    {        
        // The five gold coins checked here match what ReviveOk debits. Because HP stays at zero
        // and isPause is not set, this is re-entered every frame until the player answers the
        // revive offer, repeating the same settings.
        if (Unibiller.GetCurrencyBalance(CurrencyEnum.GoldCoins.ToString()) >= 5)
        {
            Time.timeScale = 0;
            Revive.SetActive(true);
        }
        else
        {
            StopGame();
            StartCoroutine(EndGame());
        }

    }
    #endregion

    #region GameController

    // StopGame
    void StopGame()
    {
        // Main GameLoop
        wavemanager.gameObject.SetActive(false);

        // mark all enemies to die and wave stop 
        for (int i = 0; i < wavemanager.EnemysOnMap.Length; i++)
        {
            // Live enemies play their dissolve, are marked dead and stopped, and are destroyed
            // three seconds later so the animation can finish.
            if (wavemanager.EnemysOnMap[i] != null)
            {
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().StarDeessolveAnim();
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().HP = 0;
                wavemanager.EnemysOnMap[i].GetComponent<EnemyController>().AI = EnemyAI.Stop;
                GameObject.DestroyObject(wavemanager.EnemysOnMap[i], 3f);
            }
        }

        // Shootable objects are removed immediately, unlike enemies.
        for (int i = 0; i < ShootingDownObjects.Length; i++)
        {
            GameObject.DestroyObject(ShootingDownObjects[i]);
        }

        // Halts Update's goal and death checks so the end path is not triggered twice.
        GameController.isPause = true;
    }

    // A won mission goes through the outro before the rewards when TurnOnIntro is set.
    void EndWonMission()
    {
        // A won mission with TurnOnIntro set plays the outro first, which calls StartEndGame when
        // it ends.
        if (TurnOnIntro)
            StartOutro();
        else
            StartCoroutine(EndGame());
    }

    // EndGame
    IEnumerator EndGame()
    {
        // EndGame is the single path for win, loss, exit and the Facebook run. Win or loss is
        // decided only by player HP, truncated as the death check does.
        guicontroller.GameInterface.SetActive(false);
        

        {// Set calculate reward coins

            // Waits one frame before settling results.
            yield return null;
            if (MenuController.IsTutorial)
            {
                PlayerPrefs.SetInt("TutorialDone", 1);
                PlayerPrefs.Save();
            }

            // Base rewards come from difficulty and mission number; only the normal coins are
            // scaled by grade below.
            float NormalReward = MissionData.GetNormalCoinsReward(difficulty, Mission);
            float GoldReward = MissionData.GetGoldCoinsReward(difficulty, Mission);

            #region Get ammos
            if (playercontroller.PrimaryGun != null)
            {
                // Saves loaded rounds plus reserve, so ammo in the magazine carries over to the
                // next mission.
                GunData.SetGunAmmo(playercontroller.PrimaryGun.ID, playercontroller.PrimaryGun.AmmoTotal + playercontroller.PrimaryGun.Ammo);
                GunData.SetGunOVERHEATED(playercontroller.PrimaryGun.ID, playercontroller.PrimaryGun.OVERHEATED);
            }

            if (playercontroller.SecondaryGun != null)
            {
                GunData.SetGunAmmo(playercontroller.SecondaryGun.ID, playercontroller.SecondaryGun.AmmoTotal + playercontroller.SecondaryGun.Ammo);
                GunData.SetGunOVERHEATED(playercontroller.SecondaryGun.ID, playercontroller.SecondaryGun.OVERHEATED);
            }
            #endregion

            #region SetArmor
            Global.Armor = (int)playercontroller.ARMOR;
            #endregion

            #region Set status text
            Global.ZombieKilledToday += EnemyKilled;
            Global.ZombieKilledTotal += EnemyKilled;
            Global.Headshots += Headshots;
            Global.CriticalHits += CriticalHits;

            if ((int)playercontroller.HP <= 0)
            {
                Global.MissionDDone++;
                gameplayMissionStatus.Lose();
                Global.LastGameStatus = LastGame.LOST;
                Global.LostGameCounterInSesion += 1;
                // A loss pays nothing, though kill stats above are still added to the totals.
                NormalReward *= 0;
                GoldReward *= 0;

                // lose sound
                Lose.Play();
            }
            else
            {
                Global.MissionDone++;
                // Waits on scaled time, so it depends on timeScale not being 0 here.
                yield return new WaitForSeconds(1.5f);
                gameplayMissionStatus.Win();
                Global.LastGameStatus = LastGame.WIN;

                #region Updata or load continue mission

                // Grades by remaining HP: up to 50 is C at x1, up to 75 is B at x1.25, exactly 100
                // is S at x1.75, anything else below 100 is A at x1.5. HP above 100 matches no
                // branch, so no grade is counted and the base reward stands.
                if (playercontroller.HP <= 50)
                {
                    Global.MissionCDone++;
                    NormalReward *= 1f;
                }
                else if (playercontroller.HP <= 75)
                {
                    Global.MissionBDone++;
                    // reward
                    NormalReward *= 1.25f;
                }
                else if (playercontroller.HP == 100)
                {
                    // Exactly 100 is tested before the below-100 case, so full health gets S
                    // rather than A.
                    Global.MissionSDone++;
                    NormalReward *= 1.75f;
                }
                else if (playercontroller.HP < 100)
                {
                    // Reached for HP above 75 and below 100, e.g. 80 HP turns 200 coins into 300.
                    Global.MissionADone++;
                    // reward
                    NormalReward *= 1.5f;
                }
                #endregion
            }
            #endregion
                   
            #region Add doubler if won daily reward
            // Stacks on the grade multiplier, e.g. 300 after an A grade becomes 900 on Day3. Gold
            // coins are never multiplied.
            switch (dailyReward)
            {
                case DailyRewardEnum.Day1: NormalReward *= 2; break;
                case DailyRewardEnum.Day2: Exp *= 2; break;
                case DailyRewardEnum.Day3: NormalReward *= 3; break;
                case DailyRewardEnum.Day4: Exp *= 3; break;
                case DailyRewardEnum.Day5: Exp *= 4; NormalReward *= 4; break;
            }
            #endregion


            // The int casts drop fractions, e.g. 101 at x1.25 gives 126.25, credited as 126.
            FacebookUnity.RewardNormal = (int)NormalReward;
            FacebookUnity.RewardGold = (int)GoldReward;

            Unibiller.CreditBalance(CurrencyEnum.NormalCoins.ToString(), (int)NormalReward);
            Unibiller.CreditBalance(CurrencyEnum.GoldCoins.ToString(), (int)GoldReward);
        }

        guicontroller.gameObject.SetActive(false);
        gameplayMissionStatus.gameObject.SetActive(true);

        gameplayMissionStatus.StartShow();
    }


    // LoadMission
    void LoadMission()
    {
        // A mission number of 0 falls back to mission 7.
        if (MissionData.MissionToRun == 0)
        {
            MissionData.MissionToRun = 7;
        }

        Mission = MissionData.MissionToRun;
        gamemode = MissionData.GameModeToRun;
        difficulty = MissionData.GameDifficultyToRun;
        switch (gamemode)
        {
            case GameModeEnum.KillMode:
                guicontroller.skull.SetActive(true);
                guicontroller.time.SetActive(false);
                EnemyToKill = MissionData.GetConditionToPassKillMode(difficulty, Mission);
                break;
            case GameModeEnum.SurviveMode:
                guicontroller.skull.SetActive(false);
                guicontroller.time.SetActive(true);
                TimeToSurvive = MissionData.GetConditionToPassSurvive(difficulty, Mission);
                break;
            case GameModeEnum.KillBoss:
                guicontroller.skull.SetActive(true);
                guicontroller.time.SetActive(false);
                // spawn Boss
                GameObject go = (GameObject)Instantiate(Bosses[MissionData.MissionToRun % 2], BossSpawnPlaceHolder.transform.position, BossSpawnPlaceHolder.transform.rotation);
                // The boss prefab alternates by mission parity, e.g. mission 7 uses Bosses[1] and
                // mission 8 Bosses[0], so Bosses needs at least two entries.
                BossToKill = go.GetComponent<BossController>();
                break;
        }

        // The wave manager receives the same mission number.
        wavemanager.Mission = Mission;
    }

    // SetWeather
    void SetWeather()
    {
        {// Set Up Fog
            if (Fog != null)
            {
                // Random.Range with int bounds returns 1 to 100 inclusive, so a chance of 30
                // enables fog on 30 of 100 rolls, 0 never and 100 always. Each weather type is
                // rolled separately, so several can be active at once.
                if (MissionData.GetFogChance(Mission) >= UnityEngine.Random.Range(1, 101))
                {
                    Fog.SetActive(true);
                }
                else
                {
                    Fog.SetActive(false);
                }
            }

            if (Rain != null)
            {
                if (MissionData.GetRainChance(Mission) >= UnityEngine.Random.Range(1, 101))
                {
                    Rain.SetActive(true);
                }
                else
                {
                    Rain.SetActive(false);
                }
            }

            if (Snow != null)
            {
                if (MissionData.GetSnowChance(Mission) >= UnityEngine.Random.Range(1, 101))
                {
                    Snow.SetActive(true);
                }
                else
                {
                    Snow.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region WEAPONS

    // Reload
    public void Reload()
    {
        // Acts on whichever gun is selected; any other weaponenum value does nothing.
        switch (playercontroller.weaponenum)
        {
            case WeaponEnum.Primary: playercontroller.PrimaryGun.ForceReload(); break;
            case WeaponEnum.Secondary: playercontroller.SecondaryGun.ForceReload(); break;
        }
    }

    // BuyAmmo
    public void BuyAmmo()
    {
        // Ignored while time is frozen, e.g. when paused or during the revive offer.
        if (Time.timeScale > 0)
        {
            switch (playercontroller.weaponenum)
            {
                case WeaponEnum.Primary: playercontroller.PrimaryGun.BuyAmmo(); break;
                case WeaponEnum.Secondary: playercontroller.SecondaryGun.BuyAmmo(); break;
            }
        }
    }

    #endregion

    #region Mercenary

    void LoadMercenary()
    {
        if (MercenaryData.MercenaryHired() != 0)
        {
            // A hired id of n spawns Mercerys[n - 1]; 0 means no mercenary.
            MercenaryHired = ((GameObject)Instantiate(Mercerys[MercenaryData.MercenaryHired() - 1], MerceneryPlaceHolder.transform.position, MerceneryPlaceHolder.transform.rotation)).GetComponent<MercenaryAIController>();
            MercenaryHired.transform.parent = MerceneryPlaceHolder.transform;
            // Gives the mercenary a reference back to this controller.
            MercenaryHired.gameController = this;
        }
    }
    #endregion

    /// <summary>
    /// Charges the same five gold coins that Dead checked before offering the revive, then
    /// unfreezes time.
    /// </summary>
    public void ReviveOk()
    {
        Unibiller.DebitBalance(CurrencyEnum.GoldCoins.ToString(), 5);
        playercontroller.FreeGrenade();
        playercontroller.Revive();
        Time.timeScale = 1;
        Revive.SetActive(false);
    }

    public void ReviveCancel()
    {
        Revive.SetActive(false);
        Time.timeScale = 1;
        // HP is still at zero here, so EndGame records a loss.
        StopGame();

        StartCoroutine(EndGame());
    }

    #region Shooting down destructable objects

    /// <summary>
    /// Only objects carrying an IShootingDown component are recorded, each in the first empty slot.
    /// Once all ten slots are full, later objects are not recorded.
    /// </summary>
    public void AddShootingDownObjects(GameObject go)
    {
        if (go.GetComponent(typeof(IShootingDown)) is IShootingDown)
        {
            for (int i = 0; i < ShootingDownObjects.Length; i++)
            {
                if (ShootingDownObjects[i] == null)
                {
                    ShootingDownObjects[i] = go;
                    break;
                }
            }
        }
    }
    #endregion


    public void HealMercenary()
    {
        playercontroller.MedkitGO.HealMerc();
    }

    /// <summary>
    /// Both pending timers are cancelled below in every case, so a skipped intro or outro does not
    /// start the mission or end screen a second time when its timer would have fired.
    /// </summary>
    public void SkipIntroOutro()
    {
        switch (introOutroEnum)
        {
            case IntroOutroEnum.INTRO:
                StartMission();

                // Drops the 11-second tutorial timer set in StartIntro and starts waves now.
                if (MenuController.IsTutorial)
                {
                    CancelInvoke("StartWaveManager");
                    wavemanager.gameObject.SetActive(true);
                }
                break;

            case IntroOutroEnum.OUTRO:
                StartEndGame();
                break;            
        }

        CancelInvoke("StartMission");
        CancelInvoke("StartEndGame");

        // Tells the intro/outro component to stop its own playback.
        IIntroOutro introoutro = (IIntroOutro)IntroOutro.GetComponent(typeof(IIntroOutro)); introoutro.Skip();
    }

    /// <summary>
    /// Returns the cost whether or not it was paid, and 0 when no gun slot matches.
    /// </summary>
    public int SkipOverheat()
    {
        float GunOVERHEATCost = 0;
        switch (playercontroller.weaponenum)
        {
            case WeaponEnum.Primary:
                // Stores the gun's current overheat before looking up the clearing cost.
                GunData.SetGunOVERHEATED(playercontroller.PrimaryGun.ID, playercontroller.PrimaryGun.OVERHEATED);
                GunOVERHEATCost = GunData.GetGunOVERHEATCost(playercontroller.PrimaryGun.ID, 0);
                // The comparison and debit use the truncated cost. If coins fall short, nothing
                // changes.
                if (Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()) >= (int)GunOVERHEATCost)
                {
                    Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), (int)GunOVERHEATCost);
                    GunData.SetGunOVERHEATED(playercontroller.PrimaryGun.ID, 0);
                    playercontroller.PrimaryGun.UpdateOverHeat();
                }
                break;
            case WeaponEnum.Secondary:
                GunData.SetGunOVERHEATED(playercontroller.SecondaryGun.ID, playercontroller.SecondaryGun.OVERHEATED);
                GunOVERHEATCost = GunData.GetGunOVERHEATCost(playercontroller.SecondaryGun.ID, 0);
                if (Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()) >= (int)GunOVERHEATCost)
                {
                    Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), (int)GunOVERHEATCost);
                    GunData.SetGunOVERHEATED(playercontroller.SecondaryGun.ID, 0);
                    playercontroller.SecondaryGun.UpdateOverHeat();
                }
                break;
        }

        return (int)GunOVERHEATCost;

    }

    public void PlayLowHpSound()
    {
        if (LowHpSound != null && LowHpSound.Length > 0)
        {
            // The int overload excludes its upper bound, so the index is always within the array.
            int i = UnityEngine.Random.Range(0, LowHpSound.Length);

            LowHpSound[i].Play();
        }
    }
}

/// <summary>
/// Pairs an audio clip with a scene. Being serializable, it can be edited as a field in the Unity
/// Inspector.
/// </summary>
[Serializable]
public class SoundOnScene
{
    public AudioClip Audio;
    public ScenesEnum scene;
}
