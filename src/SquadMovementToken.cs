/*
 * Base for a position token that the squad moves to. Awake caches the transform, runs doAwake and
 * then deactivates, so the token starts hidden. Activate places it, shows it, adds it as a
 * search-parameter override on each living team survivor, forces autonomous ones to target it and
 * clears their WasAtPosition flag. Deactivate removes those overrides and hides it.
 */
using UnityEngine;

public abstract class SquadMovementToken : MonoBehaviour, ICharacterTarget, ITargetSearchParameterOverride
{
	protected RAGameManager gameManager;

	[SerializeField]
	private float radius = 3f;

	[SerializeField]
	private float targetSearchRadius = 3f;

	[SerializeField]
	private float priority;

	protected Transform myTransform;

	public float TargetSearchRadius => targetSearchRadius;

	public float Radius => radius;

	public float Priority => priority;

	public Vector3 Position => myTransform.position;

	public virtual Vector3 TargetSearchPosition => Position;

	public virtual bool IsValidForCharacter(CharacterBehaviour character)
	{
		// activeSelf ignores parents, so a token under an inactive parent still counts as valid
		// while it is enabled.
		return base.enabled && base.gameObject.activeSelf;
	}

	private void Awake()
	{
		myTransform = base.transform;
		doAwake();
		Deactivate();
	}

	protected virtual void doAwake()
	{
	}

	public virtual void Activate(Vector3 position)
	{
		// Keeps the token's own depth: activating at (5, 2, 0) with a token z of -1 places it at
		// (5, 2, -1).
		position.z = myTransform.position.z;
		myTransform.position = position;
		base.gameObject.SetActive(value: true);
		foreach (CharacterBehaviour character in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
		{
			character.SearchParameterOverrides.Add(this);
			if (character.Autonomous)
			{
				character.ForceTarget(this);
			}
			character.GetComponent<SquadMovementHandler>().WasAtPosition = false;
		}
	}

	public virtual void Deactivate()
	{
		foreach (CharacterBehaviour character in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
		{
			character.SearchParameterOverrides.Remove(this);
		}
		base.gameObject.SetActive(value: false);
	}
}
