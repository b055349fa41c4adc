/*
 * A machine of the factory that survivors can loot like any progress lootable.
 */
public class GenericLootableMachine : ProgressLootable
{
    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
