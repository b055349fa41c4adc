/*
 * Chooses which kinds of zombies a run meets. For each threat iteration reached it adds
 * AmountForIterations new kinds from that iteration's tier (the last tier serves beyond the list),
 * drawn with the run's seed, so a continued run meets the same kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AvailableZombieManager : MonoBehaviour
{
    [SerializeField] private TieredAvailableZombies[] tiers = new TieredAvailableZombies[0];

    [SerializeField] private int amountForIterations = 1;

    private ZombieThreatManager threatManager;
    private int selectedIterations;

    public int AmountForIterations
    {
        get => amountForIterations;
        set => amountForIterations = value;
    }

    public List<ZombieSpawn> SelectedZombieTypes { get; } = new List<ZombieSpawn>();

    public bool Initialized { get; private set; }

    public event Action OnInitialized;

    public event Action OnSelectedZombiesUpdated;

    private void Start()
    {
        threatManager = GameObjectSingleton<ZombieThreatManager>.Instance;
        threatManager.ThreatLevelChanged += OnThreatLevelChanged;
        selectUpTo(threatManager.GetThreatIteration());
        Initialized = true;
        OnInitialized?.Invoke();
    }

    private void OnDestroy()
    {
        if (threatManager != null)
        {
            threatManager.ThreatLevelChanged -= OnThreatLevelChanged;
        }
    }

    private void OnThreatLevelChanged(int threatLevel)
    {
        if (selectUpTo(threatManager.GetThreatIteration()))
        {
            OnSelectedZombiesUpdated?.Invoke();
        }
    }

    /// <summary>Adds the kinds of every iteration up to the given one not chosen yet; true if any was added.</summary>
    private bool selectUpTo(int iteration)
    {
        bool added = false;
        for (; selectedIterations <= iteration && tiers.Length > 0; selectedIterations++)
        {
            var tier = tiers[Mathf.Min(selectedIterations, tiers.Length - 1)];
            if (tier == null || tier.AvailableZombies == null)
            {
                continue;
            }

            var candidates = tier.AvailableZombies
                .Where(s => s != null && SelectedZombieTypes.All(t => t.ZombieType != s.ZombieType)).ToList();
            var random = new RandomNumberGeneration.Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + selectedIterations);
            for (int i = 0; i < AmountForIterations && candidates.Count > 0; i++)
            {
                int index = random.Next(0, candidates.Count);
                SelectedZombieTypes.Add(candidates[index]);
                candidates.RemoveAt(index);
                added = true;
            }
        }

        return added;
    }
}
