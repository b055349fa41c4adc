/*
 * Shuffles a list or array in place (Fisher-Yates with UnityEngine.Random).
 */
using System.Collections.Generic;

public static class ShuffleExtensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
