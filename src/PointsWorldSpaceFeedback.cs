using System;

/// <summary>
/// Finds the scene's PointsWorldSpaceFeedback with FindObjectOfType on first access and keeps it. A
/// destroyed instance counts as null, so it is looked up again.
/// </summary>
public class PointsWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback
{
	private static PointsWorldSpaceFeedback _instance;

	public static PointsWorldSpaceFeedback Instance
	{
		get
		{
			if (PointsWorldSpaceFeedback._instance == null)
			{
				return PointsWorldSpaceFeedback._instance = UnityEngine.Object.FindObjectOfType<PointsWorldSpaceFeedback>();
			}
			return PointsWorldSpaceFeedback._instance;
		}
	}
}
