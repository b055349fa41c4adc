/*
 * Asset holding the objectives that one day's setup starts, in array order.
 */
using UnityEngine;

public class ObjectiveList : ScriptableObject
{
    [SerializeField]
    private AbstractObjectiveDefinition[] objectives;

    public AbstractObjectiveDefinition[] Objectives { get => objectives; set => objectives = value; }
}
