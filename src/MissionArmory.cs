/*
 * Drives the pre-mission loadout screen: choosing primary and secondary guns, filling boost slots,
 * buying boosts, upgrading and repairing armor, and loading the game scene. Boost slots persist in
 * PlayerPrefs under "BoostSlot" plus the slot index, each holding an index into Boosts.
 * BoostSlotUpdate rebuilds the slots from those keys, EquipBoost writes them, and PlayMission
 * copies the slots into BoostData before loading "LoadGame". Every purchase goes through
 * PopupController, which stores the confirm and cancel callbacks and runs them from Button1 and
 * Button2 after hiding its popups. Armor purchases clear MenuController.CanPlayMission, and the
 * FillArmor coroutine sets it again once the armor is full. MissionPopup shows the mission text
 * with a typewriter effect and opens this armory through MenuController.
 */
using UnityEngine;
using System.Collections;
using System;
public class MissionArmory : MonoBehaviour, IPane
{
    public  MenuController menucontroller;
    public PopupController popupcontroller;
    public UpperBarcontroller upperBarcontroller;

    public GunSelect gunselect;

    /// <summary>
    /// Chooses which slot SetGun writes: ChangeGun sets it before opening the gun selector.
    /// </summary>
    public WeaponEnum weaponFocus;

    /// <summary>
    /// Mirrors the ID that SetGun last wrote; UpdateGun reads GunData, not this field.
    /// </summary>
    public int PrimaryGun;
    public int SecondaryGun;

    public SpriteRenderer PrimaryGunPlaceHolder;
    public SpriteRenderer SecondaryGunPlaceHolder;

    public GameObject SecondaryGunLock;

    public TextMesh PrimaryGunName;
    public TextMesh SecondaryGunName;

    public GameObject LeftBook;
    public GameObject RightBook;

    public GameObject PlayButton;

    public SpriteRenderer BoostPlaceHolder;
    public TextMesh BoostDesc;
    public TextMesh Medkit;
    public TextMesh Grenade;
    /// <summary>
    /// The boost in focus. SetBoost sets it, and EquipBoost(), BuyBoost and BoostDoubleClick act on
    /// it by looking it up in Boosts.
    /// </summary>
    public BoostEnum Boost = BoostEnum.INFINITE_BULLETS;
    public GameObject ArmorUpgradeButton;
    public GameObject ArmorRepairButton;
    public TextMesh ArmorDesc;

    public GameObject[] BoostSlotTextures;
    public GameObject[] BoostIcons;
    /// <summary>
    /// Equipped slots, indexed the same as the "BoostSlot" PlayerPrefs keys.
    /// </summary>
    public BoostSlot[] BoostSlots;
    /// <summary>
    /// Catalog of boosts; the stored slot values and GetBoostNr's result are indexes into this
    /// array.
    /// </summary>
    public Boost[] Boosts;

    /// <summary>
    /// Play stays hidden until Show. The focus goes back to the boost saved in slot 0 when its
    /// stored index is below 8, the value UnequipBoost writes; a missing key gives 0 and so
    /// Boosts[0].
    /// </summary>
    public void Start () 
    {
        PlayButton.SetActive(false);
        if(PlayerPrefs.GetInt("BoostSlot0", 0) < 8)
            SetBoost(Boosts[PlayerPrefs.GetInt("BoostSlot0", 0)].BoostEnum,  Boosts[PlayerPrefs.GetInt("BoostSlot0", 0)].BoostTexture);

    }
    public GameObject Fade;

    public Sprite Nope;
    public AudioSource ShowHideAudio;
    /// <summary>
    /// Slots, counts, armor and guns are refreshed from stored data before the two books slide in
    /// over one second; Hide moves the same books to x of -1000 and 1000.
    /// </summary>
    public float Show ()
    {

        ShowHideAudio.Play();
        Fade.SetActive(true);
        PlayButton.SetActive(true);
        BoostSlotUpdate();
        BoostUpdate();
        ArmorUpdate();
        UpdateGun();
        iTween.MoveTo(LeftBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(-175, 105, 0), UIFloatingElement.UIFloatSide.Left, UIFloatingElement.UIFloatType.Relative) ,"time", 1f));
        iTween.MoveTo(RightBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(0, 0, 0), UIFloatingElement.UIFloatSide.Right, UIFloatingElement.UIFloatType.Relative) ,"time", 1f));
        return 1;
    } 
    public float Hide ()
    {

        ShowHideAudio.Play();
         Fade.SetActive(false);
        PlayButton.SetActive(false);
        iTween.MoveTo(LeftBook, iTween.Hash("position", UIFloatingElement.AdjustPosition(new Vector3(-1000, 105, 0), UIFloatingElement.UIFloatSide.Left, UIFloatingElement.UIFloatType.Relative) ,"time", 1f));
        iTween.MoveTo(RightBook, iTween.Hash("position",  UIFloatingElement.AdjustPosition(new Vector3(1000, 0, 0), UIFloatingElement.UIFloatSide.Right, UIFloatingElement.UIFloatType.Relative) ,"time", 1f));
        return 1;
    }


    public void PlayMission()
    {
        // Play stays blocked while FillArmor is still topping the armor up.
        if(!MenuController.CanPlayMission)
            return;

        // Gun IDs start at 1, so 0 or less means the slot is empty. Play is refused only when both
        // slots are empty. ChangeGun assigns Global.BackAction after the info popup has added its
        // closer, so back then closes only the gun selector.
        if(GunData.GetPrimaryWeapon() <= 0 && GunData.GetSecondaryWeapon() <= 0)
        {
            popupcontroller.ShowInfoPopup("YOU NEED GUN!", null);
            ChangeGun(WeaponEnum.Primary);
            
            return;
        }

        // Every slot is written with its index, including NOPE and LOCK entries.
        for(int i = 0; i < BoostSlots.Length; i++)
        {
            BoostData.SetBoostEquiped(BoostSlots[i].BoostEnum, i);
        }

        Application.LoadLevel("LoadGame");
    }


    /// <summary>
    /// The primary slot always opens the selector. A secondary slot that is still locked costs 25
    /// gold: with enough gold the confirm runs UnlockSecondaryAction, otherwise the popup offers
    /// the shop. Both cancel callbacks do nothing.
    /// </summary>
    public void ChangeGun(WeaponEnum weapon)
    {
        if(weapon == WeaponEnum.Secondary)
        {
            if(GunData.SecondaryGunIsUnlocked())
            {
                // Uses += here, so CloseChangeGun is chained onto any back handler already set,
                // while the primary branch replaces it.
                Global.BackAction += CloseChangeGun;
                weaponFocus = weapon;
                gunselect.gameObject.SetActive(true);
                gunselect.UpdateGunSelect();
            }
            else
            {
                if(Unibiller.GetCurrencyBalance("GoldCoins") >= 25)
                {
                    popupcontroller.ShowBuyItemGoldPopup(25, UnlockSecondaryAction, () => {return;}, "Do you want buy secondary slot?");
                }
                else
                {
                    popupcontroller.ShowBuyItemNoEnoughtGoldPopup(25, popupcontroller.GoToShop, () => {return;}, "You don't have enough gold!");
                }
            }
        }
        else
        {   
            Global.BackAction = CloseChangeGun;
            weaponFocus = weapon;
            gunselect.gameObject.SetActive(true);
            gunselect.UpdateGunSelect();
        }
    }

    /// <summary>
    /// Clears the whole back handler, not just CloseChangeGun.
    /// </summary>
    void CloseChangeGun()
    {
        Global.BackAction = null;
        gunselect.gameObject.SetActive(false);
    }

    /// <summary>
    /// The balance was checked only when ChangeGun opened the confirm popup; the debit and the
    /// unlock happen here, and then the secondary slot is redrawn.
    /// </summary>
    void UnlockSecondaryAction()
    {
        Unibiller.DebitBalance("GoldCoins", 25);
        GunData.SecondaryGunUnlock();
        UpdateGun();
    }


    /// <summary>
    /// Stores the ID in GunData and in the mirror field for the slot named by weaponFocus, then
    /// closes the selector and redraws both slots.
    /// </summary>
    public void SetGun(int ID)
    {
        switch(weaponFocus)
        {
            case WeaponEnum.Primary:
            GunData.SetPrimaryWeapon(ID);
            PrimaryGun = ID;
            break;
            case WeaponEnum.Secondary:
            GunData.SetSecondaryWeapon(ID);
            SecondaryGun = ID;
            break;
        }

        gunselect.gameObject.SetActive(false);
        UpdateGun();
    }

    /// <summary>
    /// IDs are shifted by one to index gunsInfo: ID 3 shows gunsInfo[2]. The primary sprite is left
    /// as it was when no primary is set. The secondary slot shows its lock whenever it is locked or
    /// empty.
    /// </summary>
    void UpdateGun()
    {
        if(GunData.GetPrimaryWeapon()-1 >= 0)
        {
            PrimaryGunPlaceHolder.sprite = gunselect.gunsInfo[GunData.GetPrimaryWeapon()-1].GunTexture;
            PrimaryGunName.text = GunData.GetGunName(GunData.GetPrimaryWeapon());
        }

        if(GunData.SecondaryGunIsUnlocked() && 0 < GunData.GetSecondaryWeapon())
        {
            SecondaryGunPlaceHolder.gameObject.SetActive(true);
            SecondaryGunName.gameObject.SetActive(true);

            SecondaryGunPlaceHolder.sprite = gunselect.gunsInfo[GunData.GetSecondaryWeapon()-1].GunTexture;
            SecondaryGunName.text = GunData.GetGunName(GunData.GetSecondaryWeapon());
            SecondaryGunLock.SetActive(false);
        }
        else
        {
            SecondaryGunPlaceHolder.gameObject.SetActive(false);
            SecondaryGunName.gameObject.SetActive(false);
            SecondaryGunLock.SetActive(true);
        }
    }

    /// <summary>
    /// Only the focus changes; nothing is equipped here. The label comes from the catalog entry's
    /// name.
    /// </summary>
    public void SetBoost(BoostEnum boost, Sprite sprite)
    {

        Boost = boost;
        BoostPlaceHolder.sprite = sprite;

        BoostDesc.text = GetBoost(boost).name;

    }






    public void EquipBoost()
    {
        // The same level check as in BuyBoost and BoostDoubleClick shows the unlock level next to
        // the player's level.
        if(GetBoost(Boost).GetLock())
        {
            string desc = "This extra item is \n unlocked at Level " + GetBoost(Boost).LvToUnlock + ".\nYour Level is now " + Global.Lvl + ".";
            popupcontroller.ShowInfoPopup(desc, null);
            return;
        }

        // Only a count of exactly 0 stops here; negative counts, which GetCount also displays, go
        // on to be equipped.
        if(GetBoost(Boost).GetCount() == 0)
        {
            return;
        }

        for(int i = 0; i < BoostSlots.Length; i++)
        {
            if(BoostSlots[i].BoostEnum == Boost)
            {
                return;
            }

            // The loop returns at the first slot already holding this boost or the first slot
            // that is NOPE. A later duplicate is never reached, and when every slot is full
            // nothing changes.
            if(BoostSlots[i].BoostEnum == BoostEnum.NOPE)
            {
                BoostSlots[i].BoostTexture.sprite = BoostPlaceHolder.sprite;
                BoostSlots[i].BoostEnum = Boost;

                // Only these three kinds are written to PlayerPrefs. Any other kind holds the slot
                // only until BoostSlotUpdate reloads the slots from PlayerPrefs on the next Show.
                if(Boost == BoostEnum.INFINITE_BULLETS || Boost == BoostEnum.NO_RELOAD || Boost == BoostEnum.ARMOR_PIERCING_BULLET)
                {
                    PlayerPrefs.SetInt("BoostSlot" + i, GetBoostNr(Boost));
                }

                PlayerPrefs.Save();

                return;
            }
        }
    }

    /// <summary>
    /// Returns the first catalog index that matches, or 8 when none does, which is the same value
    /// UnequipBoost stores for an empty slot.
    /// </summary>
    public int GetBoostNr(BoostEnum _boost)
    {
        for(int i = 0; i < Boosts.Length; i++)
        {   
            if(Boosts[i].BoostEnum == _boost)
            {
                return i;
            }
        }
        return 8;
    }

    /// <summary>
    /// Always targets slot 0 and overwrites what is there, saving the catalog index and moving the
    /// focus. If the enum is not in the catalog, only the slot's enum changes and the sprite and
    /// saved index stay as they were.
    /// </summary>
    public void EquipBoost(BoostEnum _boost)
    {
        for(int i = 0; i < Boosts.Length; i++)
        {
            if(Boosts[i].BoostEnum == _boost)
            {
                BoostSlots[0].BoostTexture.sprite = Boosts[i].BoostTexture;
                PlayerPrefs.SetInt("BoostSlot0", i);
                PlayerPrefs.Save();
                SetBoost(_boost, Boosts[i].BoostTexture);
            }
        }

        BoostSlots[0].BoostEnum = _boost;
    }

    /// <summary>
    /// Puts the Nope sprite back and saves 8, so the next BoostSlotUpdate loads Boosts[8] for this
    /// slot.
    /// </summary>
    public void UnequipBoost(int i)
    {
        BoostSlots[i].BoostTexture.sprite = Nope;
        BoostSlots[i].BoostEnum = BoostEnum.NOPE;
        PlayerPrefs.SetInt("BoostSlot" + i, 8);
        PlayerPrefs.Save();
    }



    ////// BOOSTS
    public void BuyBoost()
    {
        if(GetBoost(Boost).GetLock())
        {
            string desc = "This extra item is \n unlocked at Level " + GetBoost(Boost).LvToUnlock + ".\nYour Level is now " + Global.Lvl + ".";
            popupcontroller.ShowInfoPopup(desc, null);
            return;
        }

        // When the price fits the gold balance the confirm popup runs BoostBought; otherwise the
        // popup below points to the shop.
        if(GetBoost(Boost).PriceGold <= Unibiller.GetCurrencyBalance("GoldCoins"))
        {
            popupcontroller.ShowBuyItemGoldPopup(GetBoost(Boost).PriceGold, BoostBought, null);
            return;
        }

        //Gold
        popupcontroller.ShowBuyItemNoEnoughtGoldPopup(GetBoost(Boost).PriceGold, popupcontroller.GoToShop, null);
    }

    /// <summary>
    /// Three kinds call BuyInfi, which adds -1 to the stored amount, and are then equipped into
    /// slot 0. The other four add 2: POWER_UP at 3 becomes 5. The gold debit at the end runs
    /// whichever case matched.
    /// </summary>
    public void BoostBought()
    {
        Boost _Boost = GetBoost(Boost);
        switch(_Boost.BoostEnum)
        {
            case BoostEnum.INFINITE_BULLETS:
                _Boost.BuyInfi();
                EquipBoost(BoostEnum.INFINITE_BULLETS);
            break;
            case BoostEnum.NO_RELOAD:
                _Boost.BuyInfi();
                EquipBoost(BoostEnum.NO_RELOAD);
            break;
            case BoostEnum.ARMOR_PIERCING_BULLET:
                _Boost.BuyInfi();
                EquipBoost(BoostEnum.ARMOR_PIERCING_BULLET);
            break;

            case BoostEnum.POWER_UP:
                _Boost.AddBoosts(2);
            break;
            case BoostEnum.FIRE_RATE_UP:
                _Boost.AddBoosts(2);
            break;
            case BoostEnum.DOUBLE_CASH:
                _Boost.AddBoosts(2);
            break;
            case BoostEnum.DOUBLE_EXPERIENCE:
                _Boost.AddBoosts(2);
            break;
            case BoostEnum.DOUBLE_FATAL:
                _Boost.AddBoosts(2);
            break;

            
        }


        Unibiller.DebitBalance("GoldCoins", _Boost.PriceGold);
        BoostUpdate();
    }



    /// <summary>
    /// A locked boost shows the level message. A count of 0 goes to the buy flow. Any other count,
    /// including a negative one, tries to equip it.
    /// </summary>
    public void BoostDoubleClick()
    {
        if(GetBoost(Boost).GetLock())
        {
            string desc = "This extra item is \n unlocked at Level " + GetBoost(Boost).LvToUnlock + ".\nYour Level is now " + Global.Lvl + ".";
            popupcontroller.ShowInfoPopup(desc, null);
            return;
        }
        if(GetBoost(Boost).GetCount() == 0)
        {
            BuyBoost();
            return;
        }
        else
        {
            EquipBoost();
        }
    }

    /// <summary>
    /// The results of GetCount and GetLock are thrown away; they are called because they update
    /// each entry's count badge and icon tint.
    /// </summary>
    public void BoostUpdate()
    {
        
        Grenade.text = "Grenade x" + Global.Grenade;
        Medkit.text = "Health x" + Global.Medkit;
        for(int i = 0; i < Boosts.Length; i++)
        {
            Boosts[i].GetCount();
            Boosts[i].GetLock();

        }
    }

    public void BoostSlotUpdate()
    {
        // 9 detects a missing key for slot 0, which is then seeded with 8 before the loop reads
        // it. For the other slots a missing key reads as 8 directly.
        if(PlayerPrefs.GetInt("BoostSlot0", 9) == 9)
        {
            PlayerPrefs.SetInt("BoostSlot0", 8);
        }

        for(int i = 0; i < BoostSlots.Length; i++)
        {
            // The stored value indexes Boosts with no range check, so every saved value must stay
            // inside the catalog.
            BoostSlots[i].BoostEnum = Boosts[PlayerPrefs.GetInt("BoostSlot" + i, 8)].BoostEnum;
            BoostSlots[i].BoostTexture.sprite = Boosts[PlayerPrefs.GetInt("BoostSlot" + i, 8)].BoostTexture;

            if(!BoostData.GetBoostSlotUnlocked(i) && i != 0)
            {
                // LOCK is not NOPE, so EquipBoost's empty-slot test skips this slot. Slot 0 is never
                // locked here.
                BoostSlots[i].BoostEnum = BoostEnum.LOCK; //so it will not be proccest
                // A locked slot shows the texture of Boosts[9].
                BoostSlots[i].BoostTexture.sprite = Boosts[9].BoostTexture;
            }

        }
    }


    ////////// ARMOR

    void ArmorUpdate()
    {
        // Below level 5 both buttons are greyed and the label shows the unlock level. Otherwise
        // the label shows current and maximum HP and the buttons are green. These tints are only
        // visual.
        if(Global.Lvl < 5)
        {
            ArmorDesc.text = "Unlock at level 5.";
            ArmorRepairButton.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            ArmorUpgradeButton.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {
            ArmorDesc.text = "HP " + Global.Armor + "/"+  Global.ArmorMAX;
            ArmorRepairButton.GetComponent<SpriteRenderer>().color = new Color(0.45f, 0.6f, 0.01f);
            ArmorUpgradeButton.GetComponent<SpriteRenderer>().color = new Color(0.45f, 0.6f, 0.01f);
        }

        // The upgrade button is hidden at armor level 10 or more and is never turned back on here.
        if(Global.ArmorLv >= 10)
        {
            ArmorUpgradeButton.SetActive(false);
        }
        if(Global.Armor == Global.ArmorMAX)
        {
            ArmorRepairButton.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// The gold cost equals the current armor level: level 3 costs 3 gold.
    /// </summary>
    public void ArmorUpgrade()
    {
        if(Unibiller.GetCurrencyBalance("GoldCoins") >= Global.ArmorLv)
        {
            popupcontroller.ShowBuyItemGoldPopup(Global.ArmorLv, ArmorUpgradeConfirm, null, "Are you sure you\n want to upgrade the armor?\n It will cost");
        }
        else
        {
            popupcontroller.ShowBuyItemNoEnoughtGoldPopup(Global.ArmorLv, popupcontroller.GoToShop, null);
            
        }
    }

    /// <summary>
    /// The debit uses ArmorLv before the increment, so it matches the price shown. For example
    /// 40/40 at level 3 pays 3, moves to level 4 with a maximum of 50, and FillArmor then adds 10
    /// points over 10 frames.
    /// </summary>
    void ArmorUpgradeConfirm()
    {
        MenuController.CanPlayMission = false;
        Unibiller.DebitBalance("GoldCoins", Global.ArmorLv);
        Global.ArmorLv++;
        Global.ArmorMAX += 10;
        upperBarcontroller.UpdateStats();
        this.StartCoroutine("FillArmor");
    }



    public void ArmorRepair()
    {
        if(Global.Armor != Global.ArmorMAX)
        {

            // The silver price is 20 per missing point plus 50 per armor level: 30/50 at level 2
            // costs 20*20 + 2*50 = 500.
            int _ArmorCost = (Global.ArmorMAX - Global.Armor)*20 + Global.ArmorLv * 50;

            if(Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()) >= _ArmorCost)
            {
                popupcontroller.ShowBuyItemNormalPopup(_ArmorCost, ArmorRepairConfirm, null, "Are you sure you\n want to repair thr armor?\n It will cost");
            }
            else
            {
                popupcontroller.ShowBuyItemNoEnoughtNormalPopup(_ArmorCost, popupcontroller.GoToShop, null, "You don't have enough silver!");
            }
        }
    }

    public void ArmorRepairConfirm()
    {
        MenuController.CanPlayMission = false;
        // The price is worked out again with the same formula rather than passed in, so it matches
        // the popup only while Armor, ArmorMAX and ArmorLv are unchanged since the popup opened.
        Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), (Global.ArmorMAX - Global.Armor)*20 + Global.ArmorLv * 50);
        upperBarcontroller.UpdateStats();
        this.StartCoroutine("FillArmor");
    }

    /// <summary>
    /// Adds one point per frame and redraws the label each time, then allows play again. When the
    /// armor is already full it allows play at once.
    /// </summary>
    IEnumerator FillArmor()
    {
        while(Global.Armor < Global.ArmorMAX)
        {
            Global.Armor++;
            ArmorUpdate();
            yield return null;
        }
        MenuController.CanPlayMission = true;
    }


    /// <summary>
    /// Linear search that returns the first match, or null when the enum is not in the catalog.
    /// </summary>
    public Boost GetBoost(BoostEnum boost)
    {
        for(int i = 0; i < Boosts.Length; i++)
        {
            if(Boosts[i].BoostEnum == boost)
            {
                return Boosts[i];
            }
        }
        return null;
    }

}
/// <summary>
/// Serializable so that Unity shows and saves its fields in the inspector as part of the Boosts
/// array. Lock state is worked out from the player level each time it is asked.
/// </summary>
[System.Serializable]
public class Boost
{
    public string name;
    public int ID;
    public BoostEnum BoostEnum;
    public Sprite BoostTexture;
    public GameObject Count;
    public GameObject Image;
    public int PriceGold;
    public int LvToUnlock;

    /// <summary>
    /// Writes "BoostLock" plus ID as 1 and then refreshes the icon tint.
    /// </summary>
    public void Unlock()
    {
        PlayerPrefs.SetInt("BoostLock" + ID, 1);
        GetLock();
    }

    public void AddBoosts(int count)
    {
        Global.AddBoostAmount(BoostEnum, count);
    }

    /// <summary>
    /// Adds -1 to the stored amount for this kind.
    /// </summary>
    public void BuyInfi()
    {
        Global.AddBoostAmount(BoostEnum, -1);
    }

    /// <summary>
    /// Locked only when an Image is set and LvToUnlock is above Global.Lvl. A locked icon is drawn
    /// at alpha 0.5 and an unlocked one at full alpha. Without an Image the boost never counts as
    /// locked.
    /// </summary>
    public bool GetLock()
    {

        if(Image != null)
        {
            if(LvToUnlock > Global.Lvl)
            {
                Image.renderer.material.SetColor("_Color", new Color(1, 1, 1, 0.5F));
                return true;
            }
            else
            {
                Image.renderer.material.SetColor("_Color", new Color(1, 1, 1, 1F));

                return false;
            }

        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// The badge is hidden at 0. At -1 or less it is shown with its text left unchanged. Above 0 it
    /// shows "x" and the amount. The amount is returned even when there is no badge.
    /// </summary>
    public int GetCount()
    {
        int _Count = Global.GetBoostAmount(BoostEnum);
        if(Count != null)
        {
            if(_Count == 0)
            {
                Count.SetActive(false);
            }
            else
            if(_Count <= -1)
            {
                Count.SetActive(true);
            }
            else
            if(_Count > 0)
            {
                Count.SetActive(true);
                Count.GetComponent<TextMesh>().text = "x" + _Count;
            }

        }
        return _Count;
    }
}

[System.Serializable]
public class BoostSlot
{
    public BoostEnum BoostEnum;
    /// <summary>
    /// Renderer that shows the icon of the slot's boost.
    /// </summary>
    public SpriteRenderer BoostTexture;
}
public class MissionPopup : MonoBehaviour, IPane
{
    /// <summary>
    /// Holds the description between SetInfo and TypeWriter, which types it out.
    /// </summary>
    private string descyption = string.Empty;
    public MenuController controller;
    public GameObject Popup;
    public GameObject fade;
    public TextMesh Name;
    public TextMesh Desc;
    public TextMesh ConditionToWin;
    public TextMesh NormalCoins;
    public TextMesh GoldCoins;

    public GameObject EasySkull;
    public GameObject MediumSkull;
    public GameObject HardSkull;

    public MissionArmory Armory;

    public AudioSource TypeWriterAudio;
    public AudioSource ShowHideAudio;

    /// <summary>
    /// All skulls are turned off first, then lit cumulatively: Hard lights three, Medium two, Easy
    /// one, and any other difficulty none.
    /// </summary>
    public void SetInfo(string name, string desc, string condition, int NormalCoinss, int goldcoins, GameDifficultyEnum diff, int ID)
    {
        Name.text = "Mission: " + name;
        descyption = desc;
        ConditionToWin.text = condition;
        NormalCoins.text = "x" + NormalCoinss;
        GoldCoins.text = "x" + goldcoins;


        EasySkull.SetActive(false);
        MediumSkull.SetActive(false);
        HardSkull.SetActive(false);

        switch(diff)
        {
            case GameDifficultyEnum.Hard:    
            HardSkull.SetActive(true);
            MediumSkull.SetActive(true);
            EasySkull.SetActive(true);        
            break;
            case GameDifficultyEnum.Medium:    
            MediumSkull.SetActive(true);
            EasySkull.SetActive(true);     
            break;
            case GameDifficultyEnum.Easy:    
            EasySkull.SetActive(true);    
            break;
        }
    }

    public float Show()
    {
        // Only sets the tutorial page while the tutorial is running.
        if(MenuController.IsTutorial)
        {
            MenuController.TutorialPage = 12;
        }



        iTween.MoveTo(Popup, iTween.Hash("position", new Vector3(0, 0, 0),"time", 1f));
        // The object is activated before StartCoroutine, because Unity cannot start a coroutine on
        // an inactive object. Stopping first keeps only one typewriter running when Show is called
        // again.
        this.gameObject.SetActive(true);

        StopCoroutine("TypeWriter");
        this.StartCoroutine("TypeWriter");
        ShowHideAudio.Play();

        return 1;
    }
    /// <summary>
    /// Slides the popup down and stops typing, and deactivates the object one second later so the
    /// slide can finish. It returns 0.5 while Show returns 1.
    /// </summary>
    public float Hide()
    {
        
        iTween.MoveTo(Popup, iTween.Hash("position", new Vector3(0, -1000, 0),"time", 1f));
        StopCoroutine("TypeWriter");
        Invoke("OffGameObject", 1f);
        TypeWriterAudio.Stop();
        ShowHideAudio.Play();
        return 0.5f;
    }

    void OffGameObject()
    {
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Types one character per frame, turning '/' into a line break: "Go/now" appears as "Go", then
    /// a break, then "now". After each space it waits 0.1 seconds.
    /// </summary>
    IEnumerator TypeWriter()
    {
        char[] temp;
        
        TypeWriterAudio.Play();

        Desc.text = string.Empty;
        temp = descyption.ToCharArray();
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] == '/')
            {
                Desc.text += '\n';
            }
            else

                Desc.text += temp[i];

            if (temp[i] == ' ')
                yield return new WaitForSeconds(0.1f);
            else
                yield return null;
        }
        TypeWriterAudio.Stop();
    }



    public void Play()
    {
        controller.ShowMissionArmory();
    }


    public void X()
    {
        controller.HideCurrent();
    }

}
/// <summary>
/// The static instance is set in Awake, so the last PopupController to wake is the one that
/// instance points to.
/// </summary>
public class PopupController : MonoBehaviour // singleton
{
	public static PopupController instance;
	void Awake()
	{
		instance = this;
	}




	/// <summary>
	/// Saved to PlayerPrefs as 1 or 0 and written out at once on every set.
	/// </summary>
	public bool RateGame
	{
		get
		{
			return PlayerPrefs.GetInt("RateGame", 0) == 1;
		}
		set
		{
			if(value)
			{
				PlayerPrefs.SetInt("RateGame", 1);
			}
			else
			{
				PlayerPrefs.SetInt("RateGame", 0);
			}

			PlayerPrefs.Save();
		}
	}




	/// <summary>
	/// Shows the rater at most once per instance, and never once RateGame is true.
	/// </summary>
	public void ShowAppRater()
	{
		if(!ShowAppRaterInThisSesion && RateGame == false)
		{
			AppRater.SetActive(true);
			ShowAppRaterInThisSesion = true;
		}
	}

	public MenuController menuController;
	public Action Button1Action;
	public Action Button2Action;

	public GameObject BuyItemGoldPopup;
	public TextMesh BuyItemGoldPopupAmount;
	public TextMesh BuyItemGoldPopupDesc;

	public GameObject InfoPupup;
	public TextMesh InfoPopupDesc;

	public GameObject BuyItemNormalPopup;
	public TextMesh BuyItemNormalPopupAmount;
	public TextMesh BuyItemNormalPopupDesc;

	public LevelUP levelUP;

	public AudioSource LevelUpSound;

	public GameObject SuggestionPopup;
	public SpriteRenderer SuggestionPopupPlaceHolder;
	public Action SuggestionPopupAction;

	public GameObject ExitPopup;

	public GameObject AppRater;

	bool ShowAppRaterInThisSesion;

	/// <summary>
	/// Set to true by the buy popups and to false by the popups for too little money.
	/// </summary>
	public static bool PlayCoins = true;




	

	/// <summary>
	/// Each Show method replaces both callbacks, so only the latest popup's actions can run. Its
	/// back handler only hides the popup and runs neither callback.
	/// </summary>
	public void ShowBuyItemGoldPopup(int Amount, Action b1, Action b2)
	{
		PlayCoins = true;
		BuyItemGoldPopupDesc.text = "Do you want to buy this item? \n It cost:";
		BuyItemGoldPopupAmount.text = Amount.ToString();
		BuyItemGoldPopupAmount.color = new Color(0.34f, 0.3f, 0.23f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemGoldPopup.SetActive(true);
		Global.BackAction = () => {BuyItemGoldPopup.SetActive(false); return;};
	}
	public void ShowBuyItemGoldPopup(int Amount, Action b1, Action b2, string desc)
	{
		PlayCoins = true;
		BuyItemGoldPopupDesc.text = desc;
		BuyItemGoldPopupAmount.text = Amount.ToString();
		BuyItemGoldPopupAmount.color = new Color(0.34f, 0.3f, 0.23f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemGoldPopup.SetActive(true);
		Global.BackAction = () => {BuyItemGoldPopup.SetActive(false); return;};
	}
	public void ShowBuyItemNormalPopup(int Amount, Action b1, Action b2, string desc)
	{
		PlayCoins = true;
		BuyItemNormalPopupDesc.text = desc;
		BuyItemNormalPopupAmount.text = Amount.ToString();
		BuyItemNormalPopupAmount.color = new Color(0.34f, 0.3f, 0.23f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemNormalPopup.SetActive(true);
		Global.BackAction = () => {BuyItemNormalPopup.SetActive(false); return;};
	}
	public void ShowBuyItemNoEnoughtGoldPopup(int Amount, Action b1, Action b2)
	{
		PlayCoins = false;
		// The not-enough popups also set BankItemsController.BankFocus: 1 for gold and 6 for
		// silver.
		BankItemsController.BankFocus = 1;
		BuyItemGoldPopupDesc.text = "You don't have enough gold!";
		BuyItemGoldPopupAmount.text = Amount.ToString();
		BuyItemGoldPopupAmount.color = new Color(0.69f, 0.1f, 0.04f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemGoldPopup.SetActive(true);
		Global.BackAction = () => {BuyItemGoldPopup.SetActive(false); return;};
	}
	public void ShowBuyItemNoEnoughtGoldPopup(int Amount, Action b1, Action b2, string desc)
	{
		PlayCoins = false;
		BankItemsController.BankFocus = 1;
		BuyItemGoldPopupDesc.text = desc;
		BuyItemGoldPopupAmount.text = Amount.ToString();
		BuyItemGoldPopupAmount.color = new Color(0.69f, 0.1f, 0.04f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemGoldPopup.SetActive(true);
		Global.BackAction = () => {BuyItemGoldPopup.SetActive(false); return;};
	}
	public void ShowBuyItemNoEnoughtNormalPopup(int Amount, Action b1, Action b2, string desc)
	{
		PlayCoins = false;
		BankItemsController.BankFocus = 6;
		BuyItemNormalPopupDesc.text = desc;
		BuyItemNormalPopupAmount.text = Amount.ToString();
		BuyItemNormalPopupAmount.color = new Color(0.69f, 0.1f, 0.04f);
		Button1Action = b1;
		Button2Action = b2;
		BuyItemNormalPopup.SetActive(true);
		Global.BackAction = () => {BuyItemNormalPopup.SetActive(false); return;};
	}
	/// <summary>
	/// Adds its closer with +=, so back also runs any handler that was already set.
	/// </summary>
	public void ShowInfoPopup(string desc, Action b1)
	{
		InfoPopupDesc.text = desc;
		Button1Action = b1;
		InfoPupup.SetActive(true);
		Global.BackAction += () => {InfoPupup.SetActive(false); return;};
	}
	/// <summary>
	/// Toggles the exit popup: a second call hides it again.
	/// </summary>
	public void ShowExitPopup()
	{
		if(!ExitPopup.activeSelf)
		{
			ExitPopup.SetActive(true);
		}
		else
		{
			ExitPopup.SetActive(false);
		}
	}
	/// <summary>
	/// Each reward row is hidden when its sprite is null, and the boost reward always reads "x3".
	/// </summary>
	public void ShowLevelUp(int SilverCoins, int GoldCons, Sprite Boost, Sprite FirstSprite, Sprite SecondSprite,Action ChcekIt)
	{
		if(LevelUpSound != null)
			LevelUpSound.Play();

		levelUP.gameObject.SetActive(true);
		levelUP.SilverReward.text = "x" + SilverCoins;
		levelUP.GoldReward.text = "x" + GoldCons;

		levelUP.ChcekItButton = ChcekIt;

		if(Boost != null)
		{
			levelUP.BoostRewardObj.SetActive(true);
			levelUP.BoostAmount.text = "x3";
			levelUP.BoostSptiteplaceHolder.sprite = Boost;
		}
		else
		{
			levelUP.BoostRewardObj.SetActive(false);
		}

		if(FirstSprite != null)
		{
			levelUP.UnlockItems.SetActive(true);
			levelUP.FirstItemUnlockedSprite.sprite = FirstSprite;
		}
		else
		{
			levelUP.UnlockItems.SetActive(false);
		}

		if(SecondSprite != null)
		{
			levelUP.SecondUnlockItems.SetActive(true);
			levelUP.SecondItemUnlockedSprite.sprite = SecondSprite;
		}
		else
		{
			levelUP.SecondUnlockItems.SetActive(false);
		}

	}

	public void ShowSuggestionPopup(Sprite sprite, Action action)
	{

		SuggestionPopup.SetActive(true);
		SuggestionPopupAction = action;
		SuggestionPopupPlaceHolder.sprite = sprite;

		// This handler also clears itself, so one press of back closes only this popup.
		Global.BackAction = () => {
			SuggestionPopup.SetActive(false);
			Global.BackAction = null;
		return;
		};

	}

	public void CloseSuggestionPopup()
	{
		SuggestionPopup.SetActive(false);
	}

	/// <summary>
	/// Runs the stored action, then hides the popup; Global.BackAction is left as it was.
	/// </summary>
	public void CheckItSuggestionPopup()
	{
		if(SuggestionPopupAction != null)
		{
			SuggestionPopupAction();
		}

		SuggestionPopup.SetActive(false);
	}


	/// <summary>
	/// While the game is not paused, 0.5 is added to Clicker.lockTime. All popups are hidden and
	/// the back handler cleared before the stored action runs once, and the action is then dropped.
	/// </summary>
	public void Button1()
	{
		if(Time.timeScale != 0)
			Clicker.lockTime += 0.5f;
		HidePopup();
		if(Button1Action != null)
		{
			Button1Action();
			
		}

		Button1Action = null;
	}
	public void Button2()
	{
		if(Time.timeScale != 0)
			Clicker.lockTime += 0.5f;
		HidePopup();
		if(Button2Action != null)
		{
			Button2Action();
		}

		Button2Action = null;
	}
	/// <summary>
	/// Clears the whole back handler and hides only the two buy popups and the info popup; the
	/// suggestion, exit and level-up popups stay as they are.
	/// </summary>
	public void HidePopup()
	{
		Global.BackAction = null;

		BuyItemNormalPopup.SetActive(false);
		BuyItemGoldPopup.SetActive(false);
		InfoPupup.SetActive(false);
	}
	public void GoToShop()
	{
		menuController.ShowShop();
	}
}
