/// <summary>A run started from Facebook, and the rewards of the last mission to share there.</summary>
public static class FacebookUnity
{
    public static bool RunFromFaceBook;
    public static int RewardNormal;
    public static int RewardGold;
}
