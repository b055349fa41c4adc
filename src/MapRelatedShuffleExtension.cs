/*
 * Shuffles a list in place with the map generator's random numbers, so everything drawn for a map follows
 * the map's seed.
 */
using System.Collections.Generic;
using MapGeneration;

public static class MapRelatedShuffleExtension {
    public static void MapRelatedShuffle<T>(this IList<T> list) {
        for (int i = list.Count - 1; i > 0; i--) {
            int j = MapGeneratorRandomInstance.Next(0, i + 1);
            T value = list[i];
            list[i] = list[j];
            list[j] = value;
        }
    }
}
