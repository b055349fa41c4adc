/*
 * Helpers for List<T>: splitting a list into chunks and picking a random element.
 */
using System.Collections.Generic;

public static class ListExtensions
{
	public static List<List<T>> SplitList<T>(this List<T> locations, int nSize = 30)
	{
		List<List<T>> chunks = new List<List<T>>();
		// Makes consecutive chunks of at most nSize items each; 65 items with nSize 30 give chunks
		// of 30, 30 and 5. An empty list gives no chunks.
		for (int i = 0; i < locations.Count; i += nSize)
		{
			chunks.Add(locations.GetRange(i, UnityEngine.Mathf.Min(nSize, locations.Count - i)));
		}
		return chunks;
	}

	public static T GetRandom<T>(this List<T> inputList)
	{
		// Unity's integer Random.Range leaves out its upper bound, so every index can be picked.
		// On an empty list the indexer throws.
		return inputList[UnityEngine.Random.Range(0, inputList.Count)];
	}
}
