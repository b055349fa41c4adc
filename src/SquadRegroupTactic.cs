/*
 * Activates the serialized regroup token at a position or deactivates it, and tracks whether it
 * was activated through these methods.
 */
using UnityEngine;

public class SquadRegroupTactic : MonoBehaviour
{
	[SerializeField]
	private SquadRegroupToken regroupToken;

	[SerializeField]
	private SurvivorTruck survivorTruck;

	public SquadRegroupToken RegroupToken => regroupToken;

	public bool Activated { get; private set; }

	public void RegroupForPos(Vector3 pos)
	{
		regroupToken.Activate(pos);
		Activated = true;
	}

	public void Deactivate()
	{
		regroupToken.Deactivate();
		Activated = false;
	}
}
