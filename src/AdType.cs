/// <summary>
/// Four plain enums listing reward kinds, lock kinds, score kinds and time display formats.
/// </summary>
public enum TypeOfReward
{
    Free,
    Video
}

public enum TypeOfLock
{
    Simple,
    Shop
}

public enum ScoreType
{
    BestScore,
    BestTime,
    TotalScore
}

public enum TimeFormat
{
    MinutesSeconds,
    HoursMinutesSeconds
}
