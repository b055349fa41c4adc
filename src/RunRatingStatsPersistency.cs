/*
 * Stores the run rating stats under one save key. Save writes every dictionary entry as a
 * key-value array. Load clears the in-memory stats and refills them from that array when the key
 * exists. Clear wipes both the memory and the key.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RunRatingStatsPersistency : ScriptableObject, ISubPersistencyModule
{
    const string ratingStatsPersistencyKey = "ratingStats";

    public void Save(ES3File es3)
    {
        RunRatingStatEntry[] entries = RunRatingStatsFactory.Instance.Dictionary.Select(s => new RunRatingStatEntry { key = s.Key, value = s.Value }).ToArray();
        es3.Save<RunRatingStatEntry[]>(ratingStatsPersistencyKey, entries);
    }

    public void Load(ES3File es3, float loadedVersion, float currentVersion)
    {
        Debug.Log("Clear Run Rating Stats");
        // Clearing first means that a save without the key leaves the stats empty instead of
        // keeping earlier values.
        RunRatingStatsFactory.Instance.Clear();
        if (!es3.KeyExists(ratingStatsPersistencyKey))
            return;

        RunRatingStatEntry[] loadedEntries = es3.Load<RunRatingStatEntry[]>(ratingStatsPersistencyKey);
        foreach (RunRatingStatEntry entry in loadedEntries)
        {
            RunRatingStatsFactory.Instance.SaveStat(entry.key, entry.value);
        }
    }

    public void Clear(ES3File es3)
    {
        RunRatingStatsFactory.Instance.Clear();
        es3.DeleteKey(ratingStatsPersistencyKey);
    }
}
