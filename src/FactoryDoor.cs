/*
 * A lootable door for the final wave. When unlocking completes, it shows its opened sprite and
 * sends every survivor to itself. Once they arrive, it advances the FinalWaveController to the
 * next room and, for the final door, starts the finish sequence.
 * FinalWaveController.DoorBeingUnlocked stays true while a character is assigned or survivors are
 * travelling. While that flag is set and no open command is active, the door blocks the player.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class FactoryDoor : ProgressLootable, IPlayerLootBlock
{
    [SerializeField] private SpriteRenderer doorRenderer;
    [SerializeField] private Sprite openedSprite;
    private ArrivalConditionChecker arrivalConditionChecker;
    private bool used;
    private bool charactersMovingToDoor;

    public bool IsFinalDoor { get; set; } = false;
    
    private void Start()
    {
        // Created in Start, so CollectAllSurvivors must not run before Start.
        arrivalConditionChecker = gameObject.AddComponent<ArrivalConditionChecker>();
        arrivalConditionChecker.HandlerType = typeof(GroupToFactoryDoorHandler);
    }

    protected override void onFinishedLooting()
    {
        // Once set, this stays true, so quitting the door later no longer clears
        // DoorBeingUnlocked.
        charactersMovingToDoor = true;
        GameObjectSingleton<FinalWaveController>.Instance.DoorBeingUnlocked = true;
        doorRenderer.sprite = openedSprite;
        CollectAllSurvivors();
    }
    
    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }

    protected override void HandlingAssigningImpl(CharacterBehaviour characterResponsibleFor)
    {
        GameObjectSingleton<FinalWaveController>.Instance.DoorBeingUnlocked = true;
    }

    protected override void HandlingQuittetByImpl(CharacterBehaviour characterResponsibleFor)
    {
        // Leaves the flag set while survivors are still walking to the door;
        // FinishedCollectingSurvivors clears it when they arrive.
        if (!charactersMovingToDoor)
        {
            GameObjectSingleton<FinalWaveController>.Instance.DoorBeingUnlocked = false;
        }
    }

    public void CollectAllSurvivors()
    {
        arrivalConditionChecker.SendAllSurvivorsToDestination(true);
        // FinishedCollectingSurvivors runs as the callback once the arrival condition is met.
        arrivalConditionChecker.CheckArrivalCondition(FinishedCollectingSurvivors);
    }

    private void FinishedCollectingSurvivors()
    {
        // The flag is cleared before moving on, so the next room starts without the player block.
        GameObjectSingleton<FinalWaveController>.Instance.DoorBeingUnlocked = false;
        GameObjectSingleton<FinalWaveController>.Instance.ProgressToNextRoom(transform.position);
        if (IsFinalDoor)
        {
            GameObjectSingleton<FinalWaveController>.Instance.StartFinishSequence(this);
        }
    }

    public bool IsBlockedForPlayer => !OpenCommand && GameObjectSingleton<FinalWaveController>.Instance.DoorBeingUnlocked;
}
