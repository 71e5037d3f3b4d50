/*
 * Exercises the menu scene's mission briefing, armory, gun list, shop and popups through their
 * public methods, simulated key presses and simulated time. The constructor builds every pane with
 * Make, fills each field a test reads, and then links the panes to one another. Tests then call a
 * method, advance time with Run where an animation or fill is involved, and check texts, active
 * flags, positions, saved PlayerPrefs values and Unibiller balances. Static flags such as
 * MenuController.CanPlayMission and Global.Lvl are set inside the tests, so the order of steps
 * within a test matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Kept as fields so the tests can reach each pane after the constructor has linked them.
    /// </summary>
    readonly MenuController menu;
    readonly MissionArmory armory;
    readonly MissionPopup briefing;
    readonly PopupController popups;
    readonly GunSelect guns;
    readonly BankItemsController shop;

    /// <summary>
    /// Each call creates its own object, so every placeholder is distinct and Assert.Same checks
    /// exactly which sprite was assigned.
    /// </summary>
    static SpriteRenderer Sprite(string name = "sprite")
    {
        return new GameObject(name).AddComponent<SpriteRenderer>();
    }

    // The menu scene, wired as the editor would: its panes, the popups and the upper bar.
    public MenuTests()
    {
        // Built first because the armory and the menu both take it. Its popups start inactive so
        // tests can see them being opened.
        popups = Make<PopupController>(p =>
        {
            p.BuyItemGoldPopup = Obj("GoldPopup", false); p.BuyItemGoldPopupAmount = Text(); p.BuyItemGoldPopupDesc = Text();
            p.InfoPupup = Obj("InfoPopup", false); p.InfoPopupDesc = Text();
            p.BuyItemNormalPopup = Obj("NormalPopup", false); p.BuyItemNormalPopupAmount = Text(); p.BuyItemNormalPopupDesc = Text();
            p.levelUP = Make<LevelUP>(l =>
            {
                l.SilverReward = Text(); l.GoldReward = Text(); l.BoostAmount = Text();
                l.BoostRewardObj = Obj("BoostReward"); l.BoostSptiteplaceHolder = Sprite();
                l.UnlockItems = Obj("UnlockItems"); l.FirstItemUnlockedSprite = Sprite();
                l.SecondUnlockItems = Obj("SecondUnlockItems"); l.SecondItemUnlockedSprite = Sprite();
            });
            // Make leaves the object active, so it is switched off here to start hidden, like the
            // other popups.
            p.levelUP.gameObject.SetActive(false);
            p.SuggestionPopup = Obj("Suggestion", false); p.SuggestionPopupPlaceHolder = Sprite();
            p.ExitPopup = Obj("ExitPopup", false); p.AppRater = Obj("AppRater", false);
        });
        // Held only locally. Tests read it back through UpperBarcontroller.instance.
        UpperBarcontroller bar = Make<UpperBarcontroller>(b => { b.NormalCoins = Text(); b.GoldCoins = Text(); });
        // Six entries, each with its own sprite and name text. Tests expect SetGun(n) to show
        // entry n-1, so SetGun(2) shows gunsInfo[1].
        guns = Make<GunSelect>(g => g.gunsInfo = Enumerable.Range(1, 6).Select(i => new GunInfo { GunTexture = new Sprite(), GunName = Text() }).ToArray());
        // The gun list and the shop start off so tests can check that the armory or the popups
        // open them.
        guns.gameObject.SetActive(false);
        shop = Make<BankItemsController>();
        shop.gameObject.SetActive(false);
        // Boosts 0 to 7, then the empty slot (8) and the lock (9).
        BoostEnum[] kinds = Enumerable.Range(1, 8).Select(i => (BoostEnum)i).Concat(new[] { BoostEnum.NOPE, BoostEnum.LOCK }).ToArray();
        armory = Make<MissionArmory>(a =>
        {
            a.popupcontroller = popups; a.upperBarcontroller = bar; a.gunselect = guns;
            a.PrimaryGunPlaceHolder = Sprite(); a.PrimaryGunName = Text();
            a.SecondaryGunPlaceHolder = Sprite(); a.SecondaryGunName = Text(); a.SecondaryGunLock = Obj("SecondaryGunLock");
            a.LeftBook = Obj("LeftBook"); a.RightBook = Obj("RightBook"); a.PlayButton = Obj("PlayButton"); a.Fade = Obj("Fade", false);
            a.BoostPlaceHolder = Sprite(); a.BoostDesc = Text(); a.Medkit = Text(); a.Grenade = Text(); a.Nope = new Sprite();
            a.ArmorUpgradeButton = Sprite("ArmorUpgrade").gameObject; a.ArmorRepairButton = Sprite("ArmorRepair").gameObject; a.ArmorDesc = Text();
            // Three equip slots.
            a.BoostSlots = Enumerable.Range(0, 3).Select(i => new BoostSlot { BoostTexture = Sprite() }).ToArray();
            // ID equals the array index, so Boosts[1] is NO_RELOAD with ID 1 and Boosts[7] is
            // DOUBLE_FATAL. Every boost costs 10 gold, and only DOUBLE_FATAL needs level 5.
            a.Boosts = kinds.Select((k, i) => new Boost
            {
                name = k.ToString(), ID = i, BoostEnum = k, BoostTexture = new Sprite(), Count = Text("count").gameObject,
                Image = Sprite("image").gameObject, PriceGold = 10, LvToUnlock = k == BoostEnum.DOUBLE_FATAL ? 5 : 1
            }).ToArray();
            a.ShowHideAudio = a.gameObject.AddComponent<AudioSource>();
        });
        briefing = Make<MissionPopup>(b =>
        {
            b.Popup = Obj("Popup");
            // Parented under the briefing and placed at y -1000, the off-screen start the slide
            // tests measure against.
            b.Popup.transform.parent = b.transform;
            b.Popup.transform.position = new Vector3(0, -1000, 0);
            b.Name = Text(); b.Desc = Text(); b.ConditionToWin = Text(); b.NormalCoins = Text(); b.GoldCoins = Text();
            b.EasySkull = Obj("EasySkull"); b.MediumSkull = Obj("MediumSkull"); b.HardSkull = Obj("HardSkull");
            b.Armory = armory;
            b.TypeWriterAudio = b.gameObject.AddComponent<AudioSource>();
            b.ShowHideAudio = b.gameObject.AddComponent<AudioSource>();
        });
        // Starts hidden; ShowPane turns it on.
        briefing.gameObject.SetActive(false);
        // Made last because it takes the popups, armory and shop.
        menu = Make<MenuController>(m => { m.popupController = popups; m.missionArmory = armory; m.shop = shop; });
        // The back-references can only be set once the menu exists.
        popups.menuController = briefing.controller = armory.menucontroller = menu;
        // Advances the host one step so the new components settle before any test acts.
        Step();
    }

    [Theory]
    [InlineData(GameDifficultyEnum.Easy, 1)]
    [InlineData(GameDifficultyEnum.Medium, 2)]
    [InlineData(GameDifficultyEnum.Hard, 3)]
    public void BriefingShowsTheMissionWithASkullPerDifficulty(GameDifficultyEnum difficulty, int skulls)
    {
        // Arguments are name, description, win condition, 120 silver, 2 gold, difficulty and a
        // final 1. The assertions expect the "Mission: " and "x" prefixes.
        briefing.SetInfo("Depot", "desc", "Kill 10 zombies", 120, 2, difficulty, 1);
        Assert.Equal("Mission: Depot", briefing.Name.text);
        Assert.Equal("Kill 10 zombies", briefing.ConditionToWin.text);
        Assert.Equal("x120", briefing.NormalCoins.text);
        Assert.Equal("x2", briefing.GoldCoins.text);
        // Counts the active skulls rather than naming them, so Medium must light exactly two.
        Assert.Equal(skulls, new[] { briefing.EasySkull, briefing.MediumSkull, briefing.HardSkull }.Count(s => s.activeSelf));
    }

    [Fact]
    public void BriefingSlidesInTypingItsDescriptionAndSlidesOutThenTurnsOff()
    {
        // In the tutorial, opening the briefing is expected to move TutorialPage from its reset 0
        // to 12.
        MenuController.IsTutorial = true;
        // The "/" in the description is expected to become a line break once typing ends.
        briefing.SetInfo("Depot", "Go on/now", "", 0, 0, GameDifficultyEnum.Easy, 1);
        menu.ShowPane(briefing);
        Assert.Equal(12, MenuController.TutorialPage);
        Assert.True(briefing.gameObject.activeSelf && briefing.TypeWriterAudio.isPlaying);
        // 1.1 s is enough for typing and sliding to finish, and the typing sound stops with it.
        Run(1.1f);
        Assert.Equal("Go on\nnow", briefing.Desc.text);
        Assert.False(briefing.TypeWriterAudio.isPlaying);
        Assert.Equal(Vector3.zero, briefing.Popup.transform.position);
        // Sliding out takes between 0.9 s and 1.1 s, and only then does the object turn off and
        // the popup return to y -1000.
        briefing.X();
        Run(0.9f);
        Assert.True(briefing.gameObject.activeSelf);
        Run(0.2f);
        Assert.False(briefing.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -1000, 0), briefing.Popup.transform.position);
    }

    [Fact]
    public void BriefingPlayOpensTheArmoryWhoseBooksSlideToTheirSides()
    {
        menu.ShowPane(briefing);
        briefing.Play();
        // Play hides the briefing and brings in the armory with its play button and fade.
        Run(1.1f);
        Assert.False(briefing.gameObject.activeSelf);
        Assert.True(armory.PlayButton.activeSelf && armory.Fade.activeSelf);
        // 16:9 is wider than the 3:2 design by 88.9 units on each side.
        Assert.Equal(-263.9f, armory.LeftBook.transform.position.x, 1);
        // Both book positions carry the 88.9 offset. Adding it back to the shown -263.9 gives
        // -175, and to the hidden -1088.9 gives -1000.
        Assert.Equal(88.9f, armory.RightBook.transform.position.x, 1);
        Assert.Equal("Grenade x3", armory.Grenade.text);
        // With no level set in this test, the second slot shows as locked.
        Assert.Equal(BoostEnum.LOCK, armory.BoostSlots[1].BoostEnum);
        menu.HideCurrent();
        Run(1.1f);
        Assert.False(armory.PlayButton.activeSelf);
        Assert.Equal(-1088.9f, armory.LeftBook.transform.position.x, 1);
    }

    [Fact]
    public void PlayMissionWithoutAGunAsksForOneElseSavesTheBoostsAndLoadsTheGame()
    {
        string loaded = null;
        // Records the requested scene name instead of loading a scene.
        SceneLoader = name => loaded = name;
        // With no gun chosen, the armory shows the info popup and opens the gun list, and nothing
        // loads.
        armory.PlayMission();
        Assert.True(popups.InfoPupup.activeSelf && guns.gameObject.activeSelf);
        Assert.Equal("YOU NEED GUN!", popups.InfoPopupDesc.text);
        Assert.Null(loaded);

        armory.SetGun(1);
        armory.BoostSlots[0].BoostEnum = BoostEnum.NO_RELOAD;
        // Even with a gun, a false CanPlayMission blocks the load; the armor fill test shows the
        // armory clearing it.
        MenuController.CanPlayMission = false;
        armory.PlayMission();
        Assert.Null(loaded);
        MenuController.CanPlayMission = true;
        armory.PlayMission();
        Assert.Equal("LoadGame", loaded);
        // "BoostEquiped" stores the enum value, while the "BoostSlot" keys checked elsewhere store
        // the boost ID.
        Assert.Equal((int)BoostEnum.NO_RELOAD, PlayerPrefs.GetInt("BoostEquiped0"));
    }

    [Fact]
    public void PrimarySlotOpensTheGunListThatBackClosesAndSetGunShowsTheChoice()
    {
        armory.ChangeGun(WeaponEnum.Primary);
        Assert.True(guns.gameObject.activeSelf);
        Assert.Equal("Shotgun", guns.gunsInfo[1].GunName.text);
        // Escape goes through the back handling and closes the list.
        Escape();
        Assert.False(guns.gameObject.activeSelf);
        armory.ChangeGun(WeaponEnum.Primary);
        // Sets the primary weapon to 2 and shows entry 1's name and sprite.
        armory.SetGun(2);
        Assert.Equal(2, GunData.GetPrimaryWeapon());
        Assert.Equal("Shotgun", armory.PrimaryGunName.text);
        Assert.Same(guns.gunsInfo[1].GunTexture, armory.PrimaryGunPlaceHolder.sprite);
    }

    [Fact]
    public void ALockedSecondarySlotSellsForTwentyFiveGold()
    {
        // Exactly the slot's 25-gold price, so a purchase leaves 0.
        Unibiller.CreditBalance("GoldCoins", 25);
        armory.ChangeGun(WeaponEnum.Secondary);
        Assert.Equal("25", popups.BuyItemGoldPopupAmount.text);
        popups.Button1();
        Assert.Equal(0, Gold);
        Assert.True(GunData.SecondaryGunIsUnlocked());
        armory.ChangeGun(WeaponEnum.Secondary);
        // Secondary gun 3 shows the third entry's name, "Uzi".
        armory.SetGun(3);
        Assert.Equal(3, GunData.GetSecondaryWeapon());
        Assert.Equal("Uzi", armory.SecondaryGunName.text);
        Assert.False(armory.SecondaryGunLock.activeSelf);
    }

    [Fact]
    public void WithoutGoldTheSlotOffersTheShopFocusedOnGold()
    {
        // One gold short of the price. The popup turns its amount red, and its first button sends
        // the player to the shop with gold in focus (BankFocus 1) and charges nothing.
        Unibiller.CreditBalance("GoldCoins", 24);
        armory.ChangeGun(WeaponEnum.Secondary);
        Assert.Equal("You don't have enough gold!", popups.BuyItemGoldPopupDesc.text);
        Assert.Equal(new Color(0.69f, 0.1f, 0.04f), popups.BuyItemGoldPopupAmount.color);
        popups.Button1();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(1, BankItemsController.BankFocus);
        Assert.Equal(24, Gold);
    }

    [Fact]
    public void SetBoostShowsItAndALockedBoostAnswersWithTheLevelPopup()
    {
        // BoostDesc shows the enum name because each Boost's name was set from k.ToString().
        armory.SetBoost(BoostEnum.DOUBLE_FATAL, armory.Boosts[7].BoostTexture);
        Assert.Equal("DOUBLE_FATAL", armory.BoostDesc.text);
        Assert.Same(armory.Boosts[7].BoostTexture, armory.BoostPlaceHolder.sprite);
        // At level 1, double-clicking the level-5 boost answers with the info popup instead of
        // offering a purchase.
        armory.BoostDoubleClick();
        Assert.Equal("This extra item is \n unlocked at Level 5.\nYour Level is now 1.", popups.InfoPopupDesc.text);
    }

    [Fact]
    public void BuyingAnUnlimitedBoostEquipsItAndAConsumableAddsTwo()
    {
        // Level 10 unlocks every boost, including DOUBLE_FATAL.
        Global.Lvl = 10;
        armory.Show();
        // 20 gold pays for two boosts at 10 each.
        Unibiller.CreditBalance("GoldCoins", 20);
        armory.SetBoost(BoostEnum.NO_RELOAD, armory.Boosts[1].BoostTexture);
        // Double-clicking a boost the player does not own offers it for 10 gold.
        armory.BoostDoubleClick();
        Assert.Equal("10", popups.BuyItemGoldPopupAmount.text);
        popups.Button1();
        // An unlimited boost is stored as -1, goes straight into slot 0, and is saved as its ID,
        // 1.
        Assert.Equal(-1, Global.GetBoostAmount(BoostEnum.NO_RELOAD));
        Assert.Equal(BoostEnum.NO_RELOAD, armory.BoostSlots[0].BoostEnum);
        Assert.Equal(1, PlayerPrefs.GetInt("BoostSlot0"));

        armory.SetBoost(BoostEnum.POWER_UP, armory.Boosts[3].BoostTexture);
        // A consumable purchase adds 2 and updates that boost's count text.
        armory.BuyBoost();
        popups.Button1();
        Assert.Equal(2, Global.GetBoostAmount(BoostEnum.POWER_UP));
        Assert.Equal("x2", armory.Boosts[3].Count.GetComponent<TextMesh>().text);
        Assert.Equal(0, Gold);
        // With 0 gold left, a third purchase shows the shortage message. Button2 declines it, and
        // the count stays 2.
        armory.BuyBoost();
        Assert.Equal("You don't have enough gold!", popups.BuyItemGoldPopupDesc.text);
        popups.Button2();
        Assert.Equal(2, Global.GetBoostAmount(BoostEnum.POWER_UP));
    }

    [Fact]
    public void EquipBoostFillsTheFirstEmptySlotAndSavesOnlyUnlimitedBoosts()
    {
        Global.Lvl = 10;
        armory.Show();
        // POWER_UP becomes a consumable with 2, and INFINITE_BULLETS becomes unlimited (-1).
        Global.AddBoostAmount(BoostEnum.POWER_UP, 2);
        Global.AddBoostAmount(BoostEnum.INFINITE_BULLETS, -1);
        armory.SetBoost(BoostEnum.POWER_UP, armory.Boosts[3].BoostTexture);
        // Double-clicking an owned boost equips it in the first empty slot, slot 0.
        armory.BoostDoubleClick();
        armory.SetBoost(BoostEnum.INFINITE_BULLETS, armory.Boosts[0].BoostTexture);
        armory.EquipBoost();
        // Equipping the already equipped INFINITE_BULLETS again leaves the third slot empty.
        armory.EquipBoost();
        Assert.Equal(new[] { BoostEnum.POWER_UP, BoostEnum.INFINITE_BULLETS, BoostEnum.NOPE }, armory.BoostSlots.Select(s => s.BoostEnum));
        // The consumable in slot 0 is saved as the empty ID 8, and the unlimited boost in slot 1
        // as its ID 0.
        Assert.Equal(8, PlayerPrefs.GetInt("BoostSlot0"));
        Assert.Equal(0, PlayerPrefs.GetInt("BoostSlot1"));
        // Unequipping empties the slot and saves 8 for it.
        armory.UnequipBoost(1);
        Assert.Equal(BoostEnum.NOPE, armory.BoostSlots[1].BoostEnum);
        Assert.Equal(8, PlayerPrefs.GetInt("BoostSlot1"));
    }

    [Fact]
    public void ArmorUpgradeAndRepairChargeThenFillOnePointAFrameWhilePlayWaits()
    {
        // Below level 5, the upgrade button is greyed out and the description gives the unlock
        // level.
        armory.Show();
        Assert.Equal("Unlock at level 5.", armory.ArmorDesc.text);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), armory.ArmorUpgradeButton.GetComponent<SpriteRenderer>().color);
        Global.Lvl = 5;
        // At level 5, 1 gold is enough for this upgrade.
        Unibiller.CreditBalance("GoldCoins", 1);
        armory.ArmorUpgrade();
        // Confirming raises the maximum to 60 and the level to 2, spends the gold and blocks play
        // until the fill ends 0.4 s later.
        popups.Button1();
        Assert.Equal(60, Global.ArmorMAX);
        Assert.Equal(2, Global.ArmorLv);
        Assert.Equal("0", UpperBarcontroller.instance.GoldCoins.text);
        Assert.False(MenuController.CanPlayMission);
        Run(0.4f);
        Assert.Equal("HP 60/60", armory.ArmorDesc.text);
        Assert.True(MenuController.CanPlayMission);

        // 5 points short of 60. With no silver, repair offers the normal popup at 200 and sets
        // BankFocus to 6.
        Global.Armor = 55;
        armory.ArmorRepair();
        Assert.True(popups.BuyItemNormalPopup.activeSelf);
        Assert.Equal("200", popups.BuyItemNormalPopupAmount.text);
        Assert.Equal(6, BankItemsController.BankFocus);
        // Declines, then credits exactly 200 and buys the repair.
        popups.Button2();
        Unibiller.CreditBalance("NormalCoins", 200);
        armory.ArmorRepair();
        popups.Button1();
        Assert.Equal("0", UpperBarcontroller.instance.NormalCoins.text);
        Assert.False(MenuController.CanPlayMission);
        // 0.2 s fills the 5 missing points and lets play resume.
        Run(0.2f);
        Assert.Equal(60, Global.Armor);
        Assert.True(MenuController.CanPlayMission);
    }

    [Fact]
    public void PopupButtonsHideThePopupThenRunTheirActionAndBackClosesIt()
    {
        int ran = 0;
        // Arguments are the amount, the first and second button actions, and the description. The
        // +1 and +10 steps show which action ran.
        popups.ShowBuyItemNormalPopup(300, () => ran += 1, () => ran += 10, "Repair?");
        Assert.Equal("300", popups.BuyItemNormalPopupAmount.text);
        // This amount colour differs from the red one used when gold is short.
        Assert.Equal(new Color(0.34f, 0.3f, 0.23f), popups.BuyItemNormalPopupAmount.color);
        popups.Button2();
        Assert.False(popups.BuyItemNormalPopup.activeSelf);
        Assert.Equal(10, ran);
        // With a null second action, Escape just closes the popup, and ran stays 10.
        popups.ShowBuyItemGoldPopup(5, () => ran += 1, null);
        Escape();
        Assert.False(popups.BuyItemGoldPopup.activeSelf);
        // With nothing open, Escape shows the exit popup, and the next Escape closes it.
        Escape();
        Assert.True(popups.ExitPopup.activeSelf);
        Escape();
        Assert.False(popups.ExitPopup.activeSelf);
        // GoToShop opens the shop without running any stored action.
        popups.GoToShop();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(10, ran);
    }

    [Fact]
    public void LevelUpAndSuggestionPopupsRunTheirActionOnCheckIt()
    {
        int ran = 0;
        Sprite boost = new Sprite();
        // A non-null last sprite is expected to show the second unlock row.
        popups.ShowLevelUp(500, 3, boost, null, new Sprite(), () => ran++);
        LevelUP levelUp = popups.levelUP;
        Assert.Equal("x500", levelUp.SilverReward.text);
        Assert.Same(boost, levelUp.BoostSptiteplaceHolder.sprite);
        Assert.True(levelUp.SecondUnlockItems.activeSelf);
        // CheckIt hides the level-up popup and runs its action. The suggestion popup does the
        // same, so ran ends at 2.
        levelUp.CheckIt();
        Assert.False(levelUp.gameObject.activeSelf);
        popups.ShowSuggestionPopup(boost, () => ran++);
        popups.CheckItSuggestionPopup();
        Assert.False(popups.SuggestionPopup.activeSelf);
        Assert.Equal(2, ran);
    }

    [Fact]
    public void TheAppRaterShowsOnceASessionAndNeverAfterRating()
    {
        popups.ShowAppRater();
        Assert.True(popups.AppRater.activeSelf);
        popups.AppRater.SetActive(false);
        // After being shown once, a second call in the same session keeps it hidden.
        popups.ShowAppRater();
        Assert.False(popups.AppRater.activeSelf);
        popups.RateGame = true;
        // A new controller also keeps it hidden once RateGame is set, so the rated state outlives
        // the instance that set it.
        PopupController fresh = Make<PopupController>(p => p.AppRater = Obj("AppRater", false));
        fresh.ShowAppRater();
        Assert.False(fresh.AppRater.activeSelf);
    }
}
