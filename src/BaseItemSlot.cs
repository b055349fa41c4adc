/// <summary>
/// Slot type that holds a single BaseItemDefinition.
/// </summary>
public class BaseItemSlot : GenericSlot<BaseItemDefinition>
{
}
