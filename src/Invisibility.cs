/*
 * On each pulse tick, fades the enemy out and sets its priority to 0 when no CharacterBehaviour is
 * in the area. Otherwise it fades the enemy in and sets priority 1.
 */
using DG.Tweening;
using UnityEngine;

public class Invisibility : PulsingAreaOfEffect
{
    [SerializeField] SpriteRenderer renderer;

    StupidEnemy enemy;
    /// <summary>
    /// Starts false, so the true state requested in onEnableImpl is applied.
    /// </summary>
    bool currentInvisibilityState;
    protected override void onEnableImpl()
    {
        enemy = GetComponent<StupidEnemy>();
        SetInvisibilty(true);
    }

    protected override void tick()
    {
        checkIfInvisible();
    }

    void checkIfInvisible()
    {
        if (targetsInArea<CharacterBehaviour>().Length == 0)
        {
            SetInvisibilty(true);
            return;
        }

        SetInvisibilty(false);
    }

    void SetInvisibilty(bool state)
    {
        // Changes are only applied on a state switch, so repeated ticks don't restart the
        // one-second fade.
        if(currentInvisibilityState == state) return;
        
        currentInvisibilityState = state;
        if (state)
        {
            enemy.SetPriority(0);
            renderer.DOFade(0, 1f);
        }
        else
        {
            enemy.SetPriority(1);
            renderer.DOFade(1, 1f);
        }
    }
}
