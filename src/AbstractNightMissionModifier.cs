/*
 * Base for night mission modifier assets: an icon, a start check, an info text, and apply and
 * revert hooks.
 */
using UnityEngine;

public abstract class AbstractNightMissionModifier : ScriptableObject {

    public Sprite Icon;

    public abstract bool CanStartMission { get; }
    public abstract string GetInfo { get; }

    public abstract void ApplyModifier();
    public abstract void RevertModifier();
}
