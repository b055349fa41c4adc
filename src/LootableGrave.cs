/*
 * A grave that shows its opened sprite when looted, and that can also be set to opened directly.
 */
using UnityEngine;

public class LootableGrave : ProgressLootable {
    [SerializeField] private SpriteRenderer mySpriteRenderer;
    [SerializeField] private Sprite openedSprite;
    
    protected override void onFinishedLooting()
    {
        mySpriteRenderer.sprite = openedSprite;
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }

    /// <summary>
    /// GraveyardDifficultyModifier uses this to pre-open graves. It hides the progress display and
    /// marks the grave looted with no looter involved.
    /// </summary>
    public void ShowOpened()
    {
        SetProgressVisibility(false);
        mySpriteRenderer.sprite = openedSprite;
        WasLootet = true;
    }
}
