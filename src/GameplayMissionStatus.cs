using UnityEngine;

/// <summary>The result screen at the end of a mission.</summary>
public class GameplayMissionStatus : MonoBehaviour
{
    public TextMesh Result;
    public TextMesh Rewards;

    public void Win()
    {
        Result.text = "Mission complete!";
    }

    public void Lose()
    {
        Result.text = "Mission failed!";
    }

    /// <summary>Shows the rewards that the mission has just paid.</summary>
    public void StartShow()
    {
        Rewards.text = "Silver x" + FacebookUnity.RewardNormal + "\nGold x" + FacebookUnity.RewardGold;
    }
}
