/*
 * Keeps spawned characters apart by feeding their transforms to the shared collision enforcer. It
 * registers every CharacterBehaviour present at start, then on each FinishedSpawning event removes
 * the previously registered batch and registers the new one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterCollisionEnforcer : AbstractCollisionEnforcer
{
    private Transform[] oldCharacters;
    private SurvivorManager spawner;

    protected override void startImpl()
    {
        spawner = GameObjectSingleton<SurvivorManager>.Instance;
        if (spawner != null)
        {
            spawner.FinishedSpawning += OnFinishedSpawning;
        }

        // Seeds the set with characters that already exist when the spawner is missing or spawned
        // earlier.
        OnFinishedSpawning(FindObjectsOfType<CharacterBehaviour>());
    }

    protected override void onDestroyImpl()
    {
        if (spawner != null)
        {
            spawner.FinishedSpawning -= OnFinishedSpawning;
        }
    }

    private void OnFinishedSpawning(IEnumerable<CharacterBehaviour> characterBehaviours)
    {
        var t = characterBehaviours.Select(c => c.transform).ToArray();
        // Each removal and addition completes the pending job and rebuilds the transform array, so
        // a batch change costs one rebuild per transform.
        if (oldCharacters != null)
        {
            foreach (var c in oldCharacters)
            {
                RemoveTransformToEnforce(c);
            }
        }

        foreach (var c in t)
        {
            AddTransformToEnforce(c);
        }

        oldCharacters = t;
    }
}
