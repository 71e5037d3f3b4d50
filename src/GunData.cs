using UnityEngine;

/// <summary>
/// The chosen guns and each gun's saved ammo and heat. Gun IDs are 1-based; 0 is an empty slot.
/// </summary>
public static class GunData
{
    // Plain names and stock (the real gun table is not known).
    static readonly string[] Names = { "Pistol", "Shotgun", "Uzi", "Assault Rifle", "Sniper Rifle", "Minigun" };
    const int StartAmmo = 90;
    // Silver per point of heat to cool a gun at once.
    const int OverheatCostPerPoint = 2;

    public static int GetPrimaryWeapon()
    {
        return PlayerPrefs.GetInt("PrimaryWeapon", 0);
    }

    public static void SetPrimaryWeapon(int ID)
    {
        PlayerPrefs.SetInt("PrimaryWeapon", ID);
        PlayerPrefs.Save();
    }

    public static int GetSecondaryWeapon()
    {
        return PlayerPrefs.GetInt("SecondaryWeapon", 0);
    }

    public static void SetSecondaryWeapon(int ID)
    {
        PlayerPrefs.SetInt("SecondaryWeapon", ID);
        PlayerPrefs.Save();
    }

    public static bool SecondaryGunIsUnlocked()
    {
        return PlayerPrefs.GetInt("SecondaryGunUnlocked", 0) == 1;
    }

    public static void SecondaryGunUnlock()
    {
        PlayerPrefs.SetInt("SecondaryGunUnlocked", 1);
        PlayerPrefs.Save();
    }

    public static string GetGunName(int ID)
    {
        return Names[ID - 1];
    }

    public static int GetGunAmmo(int ID)
    {
        return PlayerPrefs.GetInt("GunAmmo" + ID, StartAmmo);
    }

    public static void SetGunAmmo(int ID, int ammo)
    {
        PlayerPrefs.SetInt("GunAmmo" + ID, ammo);
        PlayerPrefs.Save();
    }

    public static float GetGunOVERHEATED(int ID)
    {
        return PlayerPrefs.GetFloat("GunOVERHEATED" + ID, 0f);
    }

    public static void SetGunOVERHEATED(int ID, float heat)
    {
        PlayerPrefs.SetFloat("GunOVERHEATED" + ID, heat);
        PlayerPrefs.Save();
    }

    /// <summary>The silver it costs to clear the stored heat plus extraHeat.</summary>
    public static int GetGunOVERHEATCost(int ID, float extraHeat)
    {
        return (int)((GetGunOVERHEATED(ID) + extraHeat) * OverheatCostPerPoint);
    }
}
