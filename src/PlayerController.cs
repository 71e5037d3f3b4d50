/*
 * Awake reads the saved armor and gun choices, so they must be stored before the player object is
 * created. It makes a gun only for a slot whose saved ID is above 0.
 */
using UnityEngine;

/// <summary>The player: health, armor and the guns chosen in the armory.</summary>
public class PlayerController : MonoBehaviour
{
    public float HP = 100;
    public float ARMOR;
    public GunController PrimaryGun;
    public GunController SecondaryGun;
    public WeaponEnum weaponenum = WeaponEnum.Primary;
    public MedkitController MedkitGO;

    void Awake()
    {
        ARMOR = Global.Armor;
        if (GunData.GetPrimaryWeapon() > 0)
        {
            PrimaryGun = new GunController(GunData.GetPrimaryWeapon());
        }
        if (GunData.GetSecondaryWeapon() > 0)
        {
            SecondaryGun = new GunController(GunData.GetSecondaryWeapon());
        }
        // This also covers the case where neither slot is set, which leaves weaponenum on
        // Secondary with SecondaryGun null.
        if (PrimaryGun == null)
        {
            weaponenum = WeaponEnum.Secondary;
        }
    }

    public void FreeGrenade()
    {
        Global.Grenade++;
    }

    public void Revive()
    {
        HP = 100;
    }
}
