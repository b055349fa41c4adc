/*
 * Holds the run's named integer stats, which every category reads and writes. Saving overwrites a
 * value, and loading a missing key returns the given default.
 */
using System.Collections.Generic;

public class RunRatingStats
{
    private readonly Dictionary<string, int> statDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Read-only view of the live dictionary, so it reflects later saves.
    /// </summary>
    public IReadOnlyDictionary<string, int> Dictionary { get { return statDictionary; } }

    public void SaveStat(string key, int value)
    {
        if (!statDictionary.ContainsKey(key))
        {
            statDictionary.Add(key, value);
        }
        else
        {
            statDictionary[key] = value;
        }
    }

    public int LoadStat(string key, int defaultValue = 0)
    {
        if (statDictionary.ContainsKey(key))
        {
            return statDictionary[key];
        }

        return defaultValue;
    }

    public void Clear()
    {
        statDictionary.Clear();
    }
}
