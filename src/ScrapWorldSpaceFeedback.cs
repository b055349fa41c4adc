/*
 * Finds the scene's ScrapWorldSpaceFeedback once with FindObjectOfType and caches it. The search
 * runs again if the cached object has been destroyed.
 */
using System;

public class ScrapWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback
{
	private static ScrapWorldSpaceFeedback _instance;

	public static ScrapWorldSpaceFeedback Instance
	{
		get
		{
			if (ScrapWorldSpaceFeedback._instance == null)
			{
				return ScrapWorldSpaceFeedback._instance = UnityEngine.Object.FindObjectOfType<ScrapWorldSpaceFeedback>();
			}
			return ScrapWorldSpaceFeedback._instance;
		}
	}
}
