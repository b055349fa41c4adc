/*
 * Lets an object pass through a character it has been stuck against. Once contact with a
 * CharacterBehaviour has lasted at least threshold seconds, Physics2D collision between the two
 * colliders is switched off, and a DOTween delayed call turns it back on after 2 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class DecolideRigidbodies : MonoBehaviour
{
    [SerializeField] private float threshold;
    private Collider2D myCollider2D;
    /// <summary>
    /// -1 marks that no contact timing is running; otherwise it holds the Time.time when contact
    /// was first seen.
    /// </summary>
    private float startedCollision = -1f;
    private bool active;
    private Tween decolideTween;

    private void Start()
    {
        myCollider2D = GetComponent<Collider2D>();
    }

    private void OnDestroy()
    {
        decolideTween?.Kill();
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (!enabled)
        {
            return;
        }

        // Only one collider is ignored at a time; while active, new contacts are not timed.
        if (active)
        {
            return;
        }

        if (collision.collider.GetComponent<CharacterBehaviour>() == null)
        {
            return;
        }

        if (startedCollision == -1)
        {
            startedCollision = Time.time;
            return;
        }

        // With threshold 0.5, contact first seen at 10.0 s triggers on the first stay callback at
        // or after 10.5 s.
        if (Time.time - startedCollision < threshold)
        {
            return;
        }

        Physics2D.IgnoreCollision(myCollider2D, collision.collider);
        active = true;
        decolideTween = DOVirtual.DelayedCall(2, () =>
        {
            // Either collider may have been destroyed during the 2-second delay, in which case
            // collisions are not restored; active also stays true then.
            if (collision.collider == null || myCollider2D == null)
            {
                return;
            }

            Physics2D.IgnoreCollision(myCollider2D, collision.collider, false);
            active = false;
        });
        startedCollision = -1;
    }
}
