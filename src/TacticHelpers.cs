/// <summary>
/// Asks each living team survivor that is non-null and not dead by its stats to re-evaluate its
/// target.
/// </summary>
public class TacticHelpers
{
	public static void ForceTargetReEvaluationOfCharacters()
	{
		foreach (CharacterBehaviour character in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
		{
			if (character != null && !character.Character.Stats.IsDead)
			{
				character.ReEvaluateTarget();
			}
		}
	}
}
