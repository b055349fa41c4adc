/*
 * Lock that reports locked unless its holder is an IEquipable that is currently equipped. The
 * holder is cast lazily on the first query and then cached.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class EquipLock : MonoBehaviour, IUsableLock
{
  IEquipable equipable;

  [SerializeField]
  [ValidateInput("IsIequipable", "Equipable needs to implement IEquipable", InfoMessageType.Error)]
  Object equipableHolder;

  public bool IsLocked
  {
    get
    {
      setupEquip();
      return equipable == null || !equipable.IsEquipped;
    }
  }

  void setupEquip()
  {
    if (equipable != null)
      return;

    equipable = equipableHolder as IEquipable;
  }
}
