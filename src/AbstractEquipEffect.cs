/*
 * Base component that reacts to an equipable's equip status. On enable it casts the serialized
 * holder to IEquipable, subscribes to its status event and immediately reports the current state.
 * On disable it unsubscribes.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class AbstractEquipEffect : MonoBehaviour
{
  IEquipable equipable;

  [SerializeField]
  [ValidateInput("IsIequipable", "Equipable needs to implement IEquipable", InfoMessageType.Error)]
  Object equipableHolder;

  protected abstract void OnEquipStatusChanged(IEquipable obj);

  void OnDisable()
  {
    if(equipable != null)
      equipable.EquipStatusChanged -= OnEquipStatusChanged;
  }

  void OnEnable()
  {
    setupEquip();
    // Pushes the current state once, so the effect matches an item that was already equipped
    // before this component was enabled.
    OnEquipStatusChanged(equipable);
  }

  void setupEquip()
  {
    if (equipable == null)
      equipable = equipableHolder as IEquipable;

    if(equipable != null)
      equipable.EquipStatusChanged += OnEquipStatusChanged;
  }
}
