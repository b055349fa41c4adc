/*
 * Abstract ScriptableObject asset whose Adjust call changes game state just before a mission's
 * wave starts.
 */
using UnityEngine;

public abstract class AbstractMissionAdjuster : ScriptableObject
{
	public abstract void Adjust();
}
