/*
 * On first use, finds the scene's LevelUpWorldSpaceFeedback with FindObjectOfType and caches it. A
 * destroyed instance compares equal to null, so the next access searches again.
 */
using System;

public class LevelUpWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback
{
	private static LevelUpWorldSpaceFeedback _instance;

	public static LevelUpWorldSpaceFeedback Instance
	{
		get
		{
			if (LevelUpWorldSpaceFeedback._instance == null)
			{
				return LevelUpWorldSpaceFeedback._instance = UnityEngine.Object.FindObjectOfType<LevelUpWorldSpaceFeedback>();
			}
			return LevelUpWorldSpaceFeedback._instance;
		}
	}
}
