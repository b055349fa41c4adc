/*
 * Relays animation events to the TransitionManager found on this object or a parent, clearing the
 * flags its coroutines wait on.
 */
using UnityEngine;

public class TransitionManagerAnimationEvents : MonoBehaviour
{
    TransitionManager transitionManager;

    void Awake()
    {
        transitionManager = GetComponentInParent<TransitionManager>();
    }

    public void ScreenFinishedHiding()
    {
        transitionManager.ScreenFinishedHiding();
    }

    public void BubbleFinishedShowing()
    {
        transitionManager.BubbleFinishedShowing();
    }

    public void BubbleFinishedHiding()
    {
        transitionManager.BubbleFinishedHiding();
    }
}
