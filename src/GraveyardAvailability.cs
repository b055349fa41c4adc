/*
 * Availability check that is true when the team is below the survivor maximum and at least one
 * character in the run has a death day other than -1 and was not revived.
 */
using System.Linq;
using UnityEngine;

public class GraveyardAvailability : AbstractAvailabilityChecker
{
	public override bool IsAvailable
	{
		get
		{
			if (GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length < SurvivorManager.MaximumSurvivors)
			{
				return RunStateFactory.Instance.Characters.Any((Character t) => t.Stats.DayDied != -1 && !t.Stats.WasRevived);
			}
			return false;
		}
	}
}
