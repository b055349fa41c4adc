/*
 * A crate that, when its unlocking completes, shows its opened sprite and stops its smoke
 * particles if any are assigned.
 */
using UnityEngine;

public class LootableCrate : ProgressLootable
{ 
    [SerializeField] private SpriteRenderer mySpriteRenderer;
    [SerializeField] private Sprite openedSprite;
    [SerializeField] private ParticleSystem smokeParticles;
    
    protected override void onFinishedLooting()
    {
        mySpriteRenderer.sprite = openedSprite;
        // The smoke is optional, so a crate without it still opens.
        if (smokeParticles != null)
        {
            smokeParticles.Stop();
        }
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }
}
