/*
 * Random chance that grows with each miss. Every id keeps its starting probability and a try
 * count, and the effective chance is their product. A hit resets the count to 1 and a miss raises
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForcedProbabilityRandom
{
    public struct ForcedProbabilityRandomInformation
    {
        public float intitialProbability;
        public int tryCount;
    }

    private static readonly Dictionary<string, ForcedProbabilityRandomInformation> randomTable = new Dictionary<string, ForcedProbabilityRandomInformation>();

    public static bool RandomProbability(string id, float probability) {
        // The probability argument is stored only on the first call for an id; later calls ignore
        // it until ResetRandomProbability removes the entry.
        if(!randomTable.TryGetValue(id, out var info)) {
            info = new ForcedProbabilityRandomInformation() {
                intitialProbability = probability,
                tryCount = 1
            };

            randomTable.Add(id, info);
        }

        // For example, 0.2 gives chances of 0.2, 0.4, 0.6, 0.8 and then 1.0 on consecutive misses,
        // so the fifth try after a hit effectively always succeeds.
        var realProbability = info.intitialProbability * info.tryCount;
        var random = Random.value;
        var global = random < realProbability;
        if (global) {
            info.tryCount = 1;
        }
        else {
            info.tryCount++;
        }

        // The struct is a copy, so the updated count has to be written back to the table.
        randomTable[id] = info;

        return global;
    }

    public static void ResetRandomProbability(string id) {
        randomTable.Remove(id);
    }

}
