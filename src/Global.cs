/*
 * Keeps the player's saved progress as integers in PlayerPrefs. Each property reads its key
 * through Get with a fixed default, so an unset key gives that default, and writes through Set,
 * which saves at once. Boost stocks use the same store, under keys built from the boost's name.
 * The session counters and the back action are plain static fields and are not saved.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs, and the counters of this session.
/// </summary>
public static class Global
{
    /// <summary>
    /// MenuController runs this once on the back key and then clears it, so a screen must register
    /// it again to catch the next press.
    /// </summary>
    public static Action BackAction;

    // Plain starting values (the real ones are not known): level 1, 50 armor at armor level 1,
    // 3 grenades and 3 medkits.
    public static int Lvl { get { return Get("Lvl", 1); } set { Set("Lvl", value); } }
    /// <summary>
    /// Armor and ArmorMAX share the default of 50, so a fresh profile starts at full armor.
    /// </summary>
    public static int Armor { get { return Get("Armor", 50); } set { Set("Armor", value); } }
    public static int ArmorMAX { get { return Get("ArmorMAX", 50); } set { Set("ArmorMAX", value); } }
    public static int ArmorLv { get { return Get("ArmorLv", 1); } set { Set("ArmorLv", value); } }
    public static int Grenade { get { return Get("Grenade", 3); } set { Set("Grenade", value); } }
    public static int Medkit { get { return Get("Medkit", 3); } set { Set("Medkit", value); } }

    public static int ZombieKilledToday { get { return Get("ZombieKilledToday", 0); } set { Set("ZombieKilledToday", value); } }
    public static int ZombieKilledTotal { get { return Get("ZombieKilledTotal", 0); } set { Set("ZombieKilledTotal", value); } }
    public static int Headshots { get { return Get("Headshots", 0); } set { Set("Headshots", value); } }
    public static int CriticalHits { get { return Get("CriticalHits", 0); } set { Set("CriticalHits", value); } }
    public static int MissionDone { get { return Get("MissionDone", 0); } set { Set("MissionDone", value); } }
    public static int MissionDDone { get { return Get("MissionDDone", 0); } set { Set("MissionDDone", value); } }
    public static int MissionCDone { get { return Get("MissionCDone", 0); } set { Set("MissionCDone", value); } }
    public static int MissionBDone { get { return Get("MissionBDone", 0); } set { Set("MissionBDone", value); } }
    public static int MissionADone { get { return Get("MissionADone", 0); } set { Set("MissionADone", value); } }
    public static int MissionSDone { get { return Get("MissionSDone", 0); } set { Set("MissionSDone", value); } }

    // Ads are considered up to this level (a plain value; the real one is not known).
    public static int LvlShowPopup = 10;

    /// <summary>
    /// These start at zero, or WIN for LastGameStatus, on each run and are never written to
    /// PlayerPrefs.
    /// </summary>
    public static int LostGameCounterInSesion;
    public static int GameCounterInRow;
    public static int WinGameCounterInRow;
    public static int GameCounterInRowForAds;
    public static LastGame LastGameStatus;

    public static bool AdEnabled { get { return AdManager.AdsEnabled; } }

    /// <summary>A boost's stock; -1 marks an unlimited boost.</summary>
    public static int GetBoostAmount(BoostEnum boost)
    {
        // For BoostEnum.NO_RELOAD the key is "BoostNO_RELOAD". A boost that was never stored reads
        // 0.
        return Get("Boost" + boost, 0);
    }

    public static void AddBoostAmount(BoostEnum boost, int amount)
    {
        // Adds the amount to the stored value as given. A stock of 2 with amount -1 becomes 1, and
        // no lower bound is applied.
        Set("Boost" + boost, GetBoostAmount(boost) + amount);
    }

    static int Get(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    static void Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
