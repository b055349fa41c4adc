/// <summary>
/// Slot persistency for special powers, saving under its two keys and resolving the scene's special
/// power slot manager singleton.
/// </summary>
public class SpecialPowerPersistency : GenericSlotPersistency<PowerSlot, SpecialPowerDefinition>
{
	protected override string inventorySaveKey
	{
		get
		{
			return "powerInventory";
		}
	}

	protected override string slotsSaveKey
	{
		get
		{
			return "powerSlots";
		}
	}

	protected override void ResolveSlotManager()
	{
		this.slotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
	}
}
