/*
 * Base for asset filters that pick, from a set of lootables, those an objective counts.
 */
using UnityEngine;

public abstract class AbstractProgressLootableDefiner : ScriptableObject
{
    public abstract ProgressLootable[] GetProgressLootables(ProgressLootable[] progressLootables);
}
