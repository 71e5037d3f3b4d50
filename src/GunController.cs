using System;

/// <summary>A gun in the player's hands, loaded from its saved ammo and heat.</summary>
public class GunController
{
    // Plain values (the real gun table is not known): a 30-round clip, 60 rounds for 100 silver.
    public const int ClipSize = 30;
    public const int AmmoPack = 60;
    public const int AmmoPrice = 100;

    public int ID;
    public int AmmoTotal;
    public int Ammo;
    public float OVERHEATED;

    public GunController(int ID)
    {
        this.ID = ID;
        AmmoTotal = GunData.GetGunAmmo(ID);
        ForceReload();
        UpdateOverHeat();
    }

    public void ForceReload()
    {
        int rounds = Math.Min(ClipSize - Ammo, AmmoTotal);
        Ammo += rounds;
        AmmoTotal -= rounds;
    }

    public void BuyAmmo()
    {
        if (Unibiller.DebitBalance(CurrencyEnum.NormalCoins.ToString(), AmmoPrice))
        {
            AmmoTotal += AmmoPack;
        }
    }

    public void UpdateOverHeat()
    {
        OVERHEATED = GunData.GetGunOVERHEATED(ID);
    }
}
