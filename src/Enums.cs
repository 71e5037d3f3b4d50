public enum GameModeEnum { NA, KillMode, SurviveMode, KillBoss }

public enum GameDifficultyEnum { NA, Easy, Medium, Hard }

public enum IntroOutroEnum { NOPE, INTRO, OUTRO }

// Cast from DailyRewardController.GetRewardNo, 1 to 5.
public enum DailyRewardEnum { Nope, Day1, Day2, Day3, Day4, Day5 }

public enum Direction { UP, DOWN, LEFT, RIGHT }

public enum EnemyAI { Walk, Stop }

public enum LastGame { WIN, LOST }

// ToString() is the Unibiller currency id.
public enum CurrencyEnum { NormalCoins, GoldCoins }

public enum WeaponEnum { Primary, Secondary }

public enum ScenesEnum { }

// 0 is an empty boost slot.
public enum BoostEnum { NOPE = 0, INFINITE_BULLETS, NO_RELOAD, ARMOR_PIERCING_BULLET, POWER_UP, FIRE_RATE_UP, DOUBLE_CASH, DOUBLE_EXPERIENCE, DOUBLE_FATAL, LOCK }
