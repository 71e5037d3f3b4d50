using UnityEngine;

/// <summary>The boosts equipped for the next mission, by slot.</summary>
public static class BoostData
{
    // Slot n opens at level 5 n (a plain rule; the real one is not known).
    const int LevelsPerSlot = 5;

    public static void SetBoostEquiped(BoostEnum boost, int slot)
    {
        PlayerPrefs.SetInt("BoostEquiped" + slot, (int)boost);
        PlayerPrefs.Save();
    }

    public static bool GetBoostSlotUnlocked(int slot)
    {
        return Global.Lvl >= slot * LevelsPerSlot;
    }
}
