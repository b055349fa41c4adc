/*
 * Assigns spriteToUse to the target renderer whenever the component is enabled or PerformSwitch is
 * called.
 */
using UnityEngine;

public class SpriteSwitcher : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer targetRenderer;
    [SerializeField]
    Sprite spriteToUse;

    public void PerformSwitch()
    {
        targetRenderer.sprite = spriteToUse;
    }

    private void OnEnable()
    {
        PerformSwitch();
    }

}
