/*
 * Component exposing a lazily created PowerSlot bound to its serialized energy type, and resetting
 * that energy on Start. SearchUsableForPower returns the first registered usable whose token type
 * is the given power, or null.
 */
using System.Linq;
using UnityEngine;

public class SpecialPowerSlotProxy : MonoBehaviour
{
    PowerSlot _slot;

    public PowerSlot Slot
    {
        get
        {
            return _slot ?? (_slot = new PowerSlot(EnergyTypeToUse));
        }
    }


    [SerializeField]
    private EnergyType energyType;
    public EnergyType EnergyTypeToUse
    {
        get { return energyType; }
    }


    private void Start()
    {
        energyType.ClearEnergy();
    }

    public static Usable SearchUsableForPower(SpecialPowerDefinition power)
    {
        return GameObjectSingleton<SpecialPowerSlotManager>.Instance.SpecialPowerUsables.FirstOrDefault(
            u => u.TokenType == power);
    }


}
