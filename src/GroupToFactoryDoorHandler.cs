/*
 * Hides a survivor when it reaches the factory door, registers it with FinalWaveController's
 * hidden characters and marks it loaded at once. Because AutoReturn is true, the base class steers
 * the character there.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class GroupToFactoryDoorHandler : AbstractForcedGroupingHandler
{

    public override bool AutoReturn { get => true; }

    protected override void LoadInCharacter(CharacterBehaviour character, Action characterLoadedInCallback = null)
    {
        GameObjectSingleton<FinalWaveController>.Instance.HiddenCharacters.Add(character);
        this.CharacterResponsibleFor.IsRunning = false;
        character.Hide();
        characterLoadedInCallback?.Invoke();

        this.LoadedIntoDestination = true;
    }
}
