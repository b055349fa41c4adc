/*
 * Lets a skin through when it has no unlock code or its id is in the saved unlocked list. Elements
 * that are not skin definitions are always rejected.
 */
using UnityEngine;

public class CharacterSkinCodeUnlockedFilter : AbstractObjectListFilter {
    [SerializeField] CharacterSkinUnlockPersistency charSkinUnlockPersistency;

    protected override bool Filter<T2>(T2 elem) {
        CharacterSkinDefinition csd = elem as CharacterSkinDefinition;
        return csd != null && (string.IsNullOrEmpty(csd.UnlockCode) || charSkinUnlockPersistency.UnlockedSkinIds.Contains(csd.Id));
    }
}
