/*
 * One-shot trigger that reports the first character to enter it and then removes itself.
 */
using System;
using UnityEngine;

public class TargetArea : MonoBehaviour
{
    public event Action WasVisited;

    private bool active = true;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<CharacterBehaviour>() != null)
        {
            if (active)
            {
                // The flag is cleared first. Destroy is deferred to the end of the frame, so
                // further entries in that frame would otherwise fire again.
                active = false;
                WasVisited?.Invoke();
                Destroy(gameObject);
            }
        }
    }
}
