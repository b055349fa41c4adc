/*
 * Damages characters by a fixed amount at a fixed interval until stopped.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SurvivorHPModifier : MonoBehaviour
{
    private CharacterBehaviour[] characters;
    private bool isActive;

    public void StartHPModification(int amount, float intervall)
    {
        // The character list is taken once here, so characters spawned later are not affected.
        characters = FindObjectsOfType<CharacterBehaviour>();
        StartCoroutine(modifiyHPOverTime(amount, intervall));
    }

    private IEnumerator modifiyHPOverTime(int amount, float intervall)
    {
        isActive = true;
        while (isActive)
        {
            foreach (var c in characters)
            {
                // Characters already completely damaged are skipped, and the damage has no dealer.
                if (!c.IsCompletelyDamaged)
                    c.Character.Stats.ApplyDamage(amount, null);
            }

            yield return new WaitForSeconds(intervall);
        }
    }

    public void StopHPModification()
    {
        // Stops every coroutine on this component, not only this loop.
        StopAllCoroutines();
        isActive = false;
    }
}
