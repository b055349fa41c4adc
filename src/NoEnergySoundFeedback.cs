/*
 * Plays the error sound through SoundSpawner when TryPlaySound is called, but only if a sound is
 * assigned.
 */
using UnityEngine;

public class NoEnergySoundFeedback : MonoBehaviour
{
    [SerializeField]
    private VariableSound errorSound;
    public void TryPlaySound()
    {
        if (errorSound != null)
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(errorSound);
    }
}
