/*
 * Applies a character's skin to its sprite renderers and sounds. On Start it finds the owning
 * CharacterBehaviour among its parents and applies that character's representation skin.
 * ChangeSkin can also be called later to swap skins.
 */
using UnityEngine;

public class CharacterSkinApplier : MonoBehaviour {
    [SerializeField] AvailableCharacterSkins availableSkins;
    [SerializeField] SpriteRenderer spriteRenderer;
    [SerializeField] SpriteRenderer[] additionalSpriteRenderers;
    private CharacterBehaviour myCharacter;

    private void Start() {
        myCharacter = GetComponentInParent<CharacterBehaviour>();
        ChangeIntoCharacterSkin();
    }

    private void ChangeIntoCharacterSkin() {
        CharacterSkinDefinition skin = myCharacter.Character.Representation.Skin;
        ChangeSkin(skin);
    }

    public void ChangeSkin(CharacterSkinDefinition skin) {
        spriteRenderer.sprite = skin.CharacterSkin;
        foreach (SpriteRenderer additionalSpriteRenderer in additionalSpriteRenderers) {
            additionalSpriteRenderer.sprite = skin.CharacterSkin;
        }
        // A skin without its own death or hurt sound keeps the character's current sound instead
        // of clearing it.
        if (skin.DeathSound != null) {
            myCharacter.deathSound = skin.DeathSound;
        }
        DamageRepresentation dmgRepr = myCharacter.GetComponent<DamageRepresentation>();
        if (dmgRepr != null && skin.HurtSound != null) {
            dmgRepr.PainSound = skin.HurtSound;
        }
        
    }
}
