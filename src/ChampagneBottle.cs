/*
 * Opens the bottle as soon as it starts by setting the child Animator's "opened" bool, and
 * EndEffect clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ChampagneBottle : MonoBehaviour
{
    private readonly int animId_opened = Animator.StringToHash("opened");

    private Animator animator;

    private void Start()
    {
        // Start must run before EndEffect, or the animator is still null.
        this.animator = this.GetComponentInChildren<Animator>();
        this.StartEffect();
    }

    public void StartEffect()
    {
        this.animator.SetBool(this.animId_opened, true);
    }

    public void EndEffect()
    {
        this.animator.SetBool(this.animId_opened, false);
    }
}
