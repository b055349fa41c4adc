/*
 * Hands out the first configured definition whose ID is not in the ignore list, as a fresh
 * Instantiate copy. FindObjective returns the asset itself rather than a copy. Initialize cleans
 * up every definition and clears the ignore list, and Ignore only appends, so duplicate ids are
 * possible.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Simple Source")]
public class SimpleObjectiveSource : ScriptableObject, IGameObjectiveSource
{
    [SerializeField]
    private AbstractObjectiveDefinition[] objectiveDefinitions;

    private readonly List<string> ignoreList = new List<string>();

    public IGameObjective GetNextObjective()
    {
        var nextObjective = objectiveDefinitions.Where(o => !ignoreList.Contains(o.ID)).FirstOrDefault();

        if (nextObjective == null)
            return null;

        // Instantiate clones the ScriptableObject, so runtime state stays on the copy.
        return Instantiate(nextObjective);
    }

    public IGameObjective FindObjective(string Id) =>
        objectiveDefinitions.FirstOrDefault(o => o.ID == Id);

    public void Ignore(string[] objectives) => ignoreList.AddRange(objectives);

    public void Initialize()
    {
        foreach (var o in objectiveDefinitions)
            o.Cleanup();

        ignoreList.Clear();
    }
}
