/*
 * Slot for special powers that is tied to one energy pool. When constructed with an energy type,
 * each equip change looks up the usable whose token type is the equipped power and assigns it.
 * UsableChanged receives the old and new usable. The power is then told which energy to use, and
 * the energy maximum is set from the usable.
 */
using System;
using System.Linq;
using UnityEngine;

public class PowerSlot : GenericSlot<SpecialPowerDefinition>
{
  /// <summary>
  /// This parameterless form registers no equip handler and leaves EnergyTypeToUse null.
  /// </summary>
  public PowerSlot()
  {
  }
  ~PowerSlot()
  {    
    SlotEquipChanged -= OnSlotEquipChanged;
  }

  public PowerSlot(EnergyType energyToUse)
  {
    EnergyTypeToUse = energyToUse;

    SlotEquipChanged += OnSlotEquipChanged;
  }

  void OnSlotEquipChanged(ISlot<SpecialPowerDefinition> arg1, SpecialPowerDefinition arg2)
  {
    resolveUsableWithEquippedPower();
  }

  public Usable MyUsable { get; private set; }

  public EnergyType EnergyTypeToUse { get; private set; }

  private void resolveUsableWithEquippedPower()
  {
    var sameTypeUsable = SpecialPowerSlotProxy.SearchUsableForPower(EquippedContent);
    AssignUsable(sameTypeUsable);
  }

  public event Action<Usable, Usable> UsableChanged;

  public void AssignUsable(Usable usableToAssign)
  {
    if (UsableChanged != null)
      UsableChanged(MyUsable, usableToAssign);

    MyUsable = usableToAssign;

    if (MyUsable == null)
      return;

    if (EquippedContent != null)
      EquippedContent.SetEnergyToUse(EnergyTypeToUse);
    // Configure Energy from Usable Max Capacity

    var maxPowerSlotSpec = MyUsable.GetComponent<IMaxPowerSlotSpecification>();

    // Maximum capacity comes from an IMaxPowerSlotSpecification on the usable if one is present,
    // otherwise from the usable's required token count.
    EnergyTypeToUse.MaxAmount = maxPowerSlotSpec != null? maxPowerSlotSpec.MaxCapacityOfAssignedPowerSlot: MyUsable.RequiredAmountOfTokens;
  }

}
