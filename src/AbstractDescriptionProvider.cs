/*
 * Scriptable asset base that supplies description text; BaseItemDefinition prefers it over its own
 * text when one is assigned.
 */
using UnityEngine;

public abstract class AbstractDescriptionProvider : ScriptableObject
{
    public abstract string Description { get; }
}
