/*
 * Regroup token that deactivates itself on every wave start and records the real time of its last
 * activation; both activation paths clear the cached character list.
 */
using UnityEngine;

public class SquadRegroupToken : SquadMovementToken
{
	[SerializeField]
	private LayerMask characterLayerMask;

	private CharacterBehaviour[] charactersInLastCheck;

	public float LastActivationTime { get; private set; }

	protected override void doAwake()
	{
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += resetOnNewWave;
	}

	private void resetOnNewWave(int obj)
	{
		Deactivate();
	}

	public override void Activate(Vector3 position)
	{
		charactersInLastCheck = null;
		base.Activate(position);
		// realtimeSinceStartup ignores the time scale, so pauses and speed changes do not shift
		// this timestamp.
		LastActivationTime = Time.realtimeSinceStartup;
	}

	public override void Deactivate()
	{
		charactersInLastCheck = null;
		base.Deactivate();
	}

	public static void FindAndDeactivate()
	{
		// FindObjectOfType returns only active objects, so this deactivates a currently shown
		// token and does nothing when none is found.
		Object.FindObjectOfType<SquadRegroupToken>()?.Deactivate();
	}
}
