/// <summary>
/// The mission the menu chose, and the missions' table: row n - 1 is mission n. Rewards and
/// conditions grow with the difficulty, Easy 1, Medium 2, Hard 3 times the row's value.
/// </summary>
public static class MissionData
{
    public static int MissionToRun;
    public static GameModeEnum GameModeToRun = GameModeEnum.KillMode;
    public static GameDifficultyEnum GameDifficultyToRun = GameDifficultyEnum.Easy;

    // Plain values for missions 1 to 7 (the real table is not known).
    static readonly int[] NormalCoins = { 100, 120, 140, 160, 180, 200, 220 };
    static readonly int[] GoldCoins = { 1, 1, 2, 2, 3, 3, 4 };
    static readonly int[] Kills = { 10, 15, 20, 25, 30, 35, 40 };
    static readonly int[] Seconds = { 30, 40, 50, 60, 70, 80, 90 };
    static readonly int[] FogChance = { 0, 20, 40, 0, 100, 30, 50 };
    static readonly int[] RainChance = { 0, 0, 30, 50, 0, 40, 20 };
    static readonly int[] SnowChance = { 0, 0, 0, 20, 100, 0, 30 };

    public static int GetNormalCoinsReward(GameDifficultyEnum difficulty, int mission)
    {
        return NormalCoins[mission - 1] * (int)difficulty;
    }

    public static int GetGoldCoinsReward(GameDifficultyEnum difficulty, int mission)
    {
        return GoldCoins[mission - 1] * (int)difficulty;
    }

    public static int GetConditionToPassKillMode(GameDifficultyEnum difficulty, int mission)
    {
        return Kills[mission - 1] * (int)difficulty;
    }

    public static int GetConditionToPassSurvive(GameDifficultyEnum difficulty, int mission)
    {
        return Seconds[mission - 1] * (int)difficulty;
    }

    // Chances are percent.
    public static int GetFogChance(int mission)
    {
        return FogChance[mission - 1];
    }

    public static int GetRainChance(int mission)
    {
        return RainChance[mission - 1];
    }

    public static int GetSnowChance(int mission)
    {
        return SnowChance[mission - 1];
    }
}
