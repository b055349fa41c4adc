/*
 * Holds the animators of the sprites that switch between day and night looks, so that events
 * (e.g. the solar eclipse) can trigger them.
 */
using UnityEngine;

public class NightMode : MonoBehaviour
{
    [SerializeField]
    private Animator[] nightSpriteAnimators;

    public Animator[] NightSpriteAnimators => nightSpriteAnimators;
}
