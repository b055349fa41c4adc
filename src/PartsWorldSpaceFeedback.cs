using System;

/// <summary>
/// Caches the scene's PartsWorldSpaceFeedback found by FindObjectOfType, and repeats the search
/// whenever the cached one is null or destroyed.
/// </summary>
public class PartsWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback
{
	private static PartsWorldSpaceFeedback _instance;

	public static PartsWorldSpaceFeedback Instance
	{
		get
		{
			if (PartsWorldSpaceFeedback._instance == null)
			{
				return PartsWorldSpaceFeedback._instance = UnityEngine.Object.FindObjectOfType<PartsWorldSpaceFeedback>();
			}
			return PartsWorldSpaceFeedback._instance;
		}
	}
}
