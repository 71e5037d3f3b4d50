using UnityEngine;

public static class MercenaryData
{
    /// <summary>The hired mercenary, 1-based; 0 when none is hired.</summary>
    public static int MercenaryHired()
    {
        return PlayerPrefs.GetInt("MercenaryHired", 0);
    }
}
