/*
 * Availability check that is true only while the team's alive survivors number fewer than the
 * survivor maximum.
 */
using UnityEngine;

public class AvailableUntilMaxSurvivors : AbstractAvailabilityChecker
{
	public override bool IsAvailable
	{
		get
		{
			if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length >= SurvivorManager.MaximumSurvivors)
			{
				return false;
			}
			return true;
		}
	}
}
