/*
 * Looks up the scene's StarvedWorldSpaceFeedback with FindObjectOfType on first access and caches
 * it, searching again once that object is destroyed.
 */
using System;

public class StarvedWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback
{
	private static StarvedWorldSpaceFeedback _instance;

	public static StarvedWorldSpaceFeedback Instance
	{
		get
		{
			if (StarvedWorldSpaceFeedback._instance == null)
			{
				return StarvedWorldSpaceFeedback._instance = UnityEngine.Object.FindObjectOfType<StarvedWorldSpaceFeedback>();
			}
			return StarvedWorldSpaceFeedback._instance;
		}
	}
}
