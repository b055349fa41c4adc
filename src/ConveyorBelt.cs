/*
 * Drives a conveyor belt's animators from a Direction value. The direction is sent as an integer
 * animator parameter on enable and after each flip, and Stop disables the animators to freeze the
 * belt.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour, IMachineStoppableComponent
{
    [SerializeField]
    private Direction direction;

    [SerializeField]
    private Animator[] animators;

    /// <summary>
    /// The parameter name is hashed once per belt, so updates skip the string lookup.
    /// </summary>
    int animId_Direction = Animator.StringToHash("direction");

    private void OnEnable()
    {
        UpdateAnimators();
    }

    public void FlipDirection()
    {
        direction = direction.FlipDirection();

        UpdateAnimators();
    }

    private void UpdateAnimators()
    {
        foreach (var animator in animators)
        {
            animator.SetInteger(animId_Direction, (int)direction);
        }
    }

    public void Stop()
    {
        foreach (var animator in animators)
        {
            // Disabling the animators freezes them on their current frame.
            animator.enabled = false;
        }
    }
}
