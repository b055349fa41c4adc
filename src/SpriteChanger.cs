/*
 * Puts one randomly chosen sprite on every listed renderer. With shouldDestroy, this happens once
 * in Start and the component then removes itself; otherwise it happens on every enable, so a
 * reused object gets a new sprite.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] spriteRenderes;
    [SerializeField]
    private Sprite[] possibleSprites;
    [SerializeField]
    private bool shouldDestroy = true;

    public Sprite[] PossibleSprites
    {
        get { return possibleSprites; }
        set { possibleSprites = value; }
    }

    private void OnEnable()
    {
        if (!shouldDestroy)
        {
            changeSprite();
        }
    }

    private void Start()
    {
        if (shouldDestroy)
        {
            changeSprite();
            Destroy(this);
        }
    }

    private void changeSprite()
    {
        Sprite chosenSprite = PossibleSprites[Random.Range(0, PossibleSprites.Length)];
        foreach (SpriteRenderer s in spriteRenderes)
        {
            s.sprite = chosenSprite;
        }
    }
}
