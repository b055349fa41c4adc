/*
 * Holds one day's challenge: the server's seed, start string and version, plus the content picked
 * from them. It also derives the challenge's time window from the start string.
 */
using System;

[Serializable]
public class DailyModeInformation
{
    public int seed;
    public string started;
    public int version;
    public BaseItemDefinition Item;
    public SpecialPowerDefinition Power;
    public CharacterSkinDefinition[] StartSkins;
    public AbstractCharacterBoostEffect[] LeaderBuffs;
    public bool Valid => !started.Equals(string.Empty);

    /// <summary>
    /// Example: a start at midnight UTC ends at the next midnight, and the completion deadline
    /// falls two hours after that.
    /// </summary>
    public DateTime StartTime => DateTime.Parse(started).ToUniversalTime();
    public DateTime EndTime => StartTime.AddDays(1);
    public DateTime CompletionDeadline => EndTime.AddHours(2);

    public override string ToString()
    {
        return seed + " " + started + " " + version;
    }

    public static string GenerateFullDateString(DateTime d)
    {
        return d.ToString("s") + ".000Z";
    }
}
