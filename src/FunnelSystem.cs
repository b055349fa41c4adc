/*
 * Grants extra daily refreshes to energy refillers based on which funnel items are equipped. Every
 * equip change recomputes from scratch: the previous increases are undone first. Each equipped
 * item that has an upgrade is then paired with the next refiller in order, with upgraded items
 * first, adding 2 refreshes if upgraded and 1 otherwise. currentlyAssigned records each grant so
 * it can be reversed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FunnelSystem : MonoBehaviour
{
  [SerializeField]
  BaseItemDefinition[] funnelItems;
  [SerializeField]
  EnergyRefiller[] refillers;

  private bool isEffectApplied;

  Dictionary<EnergyRefiller, int> currentlyAssigned = new Dictionary<EnergyRefiller, int>();

  void Start()
  {
    foreach (var item in funnelItems)
    {
      item.EquipStatusChanged += OnEquipStatusChanged;
    }

    ApplyEffect();
  }

  void OnDestroy()
  {
    foreach (var item in funnelItems)
    {
      if (item != null)
        item.EquipStatusChanged -= OnEquipStatusChanged;
    }
  }

  void OnEquipStatusChanged(IEquipable item)
  {
    ApplyEffect();
  }

  void RevertEffect()
  {
    if (!isEffectApplied)
      return;

    foreach (var kvp in currentlyAssigned)
    {
      kvp.Key.IncreaseDailyRefreshes(kvp.Value * -1);
    }

    currentlyAssigned.Clear();
    isEffectApplied = false;
  }

  void ApplyEffect()
  {
    RevertEffect();

    // Sorting upgraded items first gives them the earliest refillers; for example, equipped A
    // (plain) and B (upgraded) give refillers[0] +2 and refillers[1] +1.
    var upgradedItems = funnelItems.Where(t => t.IsEquipped && t.Upgrade != null).OrderByDescending(t => t.IsUpgraded).ToList();

    if (upgradedItems == null)
      return;

    if (upgradedItems.Count == 0)
      return;

    for (int i = 0; i < upgradedItems.Count; i++)
    {
      var item = upgradedItems[i];
      // The i-th qualifying item maps to the i-th refiller, so there must be at least as many
      // refillers as qualifying items.
      var refiller = refillers[i];

      var level = item.IsUpgraded ? 2 : 1;
      refiller.IncreaseDailyRefreshes(level);
      currentlyAssigned.Add(refiller, level);
    }

    isEffectApplied = true;
  }

}
