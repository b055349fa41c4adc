/*
 * Base for rating displays with Hide and a delayed PlayAnimation. Subclasses add their tweens to
 * tweens so that OnDestroy kills each non-null one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class AbstractRatingRepresentation : MonoBehaviour
{
    protected List<Tween> tweens = new List<Tween>();

    public abstract void Hide();
    public abstract void PlayAnimation(float delay);

    protected virtual void OnDestroy()
    {
        foreach (var tween in tweens)
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }
    }
}
