/*
 * Loads a survivor into the SurvivorTruck by having the truck make the character jump to its
 * position. Once the jump completes it hides the character and marks the handler loaded.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class FleeToBaseHandler : AbstractForcedGroupingHandler
{
    private SurvivorTruck survivorTruck;
    /// <summary>
    /// The truck is looked up again through the singleton lookup on every enable.
    /// </summary>
    protected override void doOnEnable()
    {
        base.doOnEnable();
        this.survivorTruck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
    }

    protected override void LoadInCharacter(CharacterBehaviour character, Action characterLoadedInCallback = null)
    {
        this.survivorTruck.CharacterJump(character, survivorTruck.transform.position, 0f, () => {
            character.Hide();
            characterLoadedInCallback?.Invoke();
            this.LoadedIntoDestination = true;
        });
    }
}
