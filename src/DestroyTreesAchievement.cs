using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DestroyTreesAchievement : AbstractGameplayAchievement
{
    private List<IDamagable> trees;
    private SurvivorTruck truck;

    private bool destroyedEnough;

    protected override void Gameplaystarted()
    {
        Cleanup();

        truck = FindObjectOfType<SurvivorTruck>();
        truck.OnStartedUnloadingCharacters += OnUnloadCharacters;
    }

    protected override void Cleanup()
    {
        CheckAchievement();

        if (trees != null)
        {
            foreach (var t in trees)
            {
                if (t != null)
                {
                    t.ReceivedDamage -= OnTreeDamage;
                }
            }
        }

        if (truck != null)
        {
            truck.OnStartedUnloadingCharacters -= OnUnloadCharacters;
        }
    }

    private void OnUnloadCharacters()
    {
        trees = FindObjectsOfType<DestroyableTree>().Select(t => (IDamagable)t).ToList();
        foreach (var t in trees)
        {
            t.ReceivedDamage += OnTreeDamage;
        }
    }

    private void OnTreeDamage(IDamagable tree, Damage damage)
    {
        if (!tree.IsCompletelyDamaged)
        {
            return;
        }

        tree.ReceivedDamage -= OnTreeDamage;
        trees.Remove(tree);

        if (trees.Count == 0)
        {
            destroyedEnough = true;
            CheckAchievement();
        }
    }

    public override void CheckAchievement()
    {
        if (destroyedEnough)
        {
            Unlocked = true;
        }
    }
}
