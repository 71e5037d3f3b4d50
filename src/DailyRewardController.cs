using System;
using UnityEngine;

/// <summary>
/// One reward a day; claims on following days build a streak, Day1 to Day5, then start over.
/// </summary>
public static class DailyRewardController
{
    static int Today
    {
        get { return (int)(DateTime.Today - DateTime.MinValue).TotalDays; }
    }

    public static bool CanGetDailyReward()
    {
        return PlayerPrefs.GetInt("DailyRewardDay", -1) != Today;
    }

    public static int GetRewardNo()
    {
        int streak = PlayerPrefs.GetInt("DailyRewardDay", -1) == Today - 1 ? PlayerPrefs.GetInt("DailyRewardStreak", 0) : 0;
        return streak % 5 + 1;
    }

    public static void GetReward()
    {
        PlayerPrefs.SetInt("DailyRewardStreak", GetRewardNo());
        PlayerPrefs.SetInt("DailyRewardDay", Today);
        PlayerPrefs.Save();
    }
}
