/*
 * Plays a heal sound and shows the mega heal object for a given number of seconds, then hides it
 * again.
 */
using System.Collections;
using UnityEngine;

public class MegaHealRepresentation : MonoBehaviour {
    [SerializeField] private VariableSound healSound;
    [SerializeField] private GameObject megaHeal;

    public void EnableHeal(float duration) {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(this.healSound);
        this.megaHeal.SetActive(true);
        // Overlapping calls each start their own timer, so the first timer to expire hides the
        // object.
        this.StartCoroutine(this.delayDisableHealEffect(duration));
    }

    private IEnumerator delayDisableHealEffect(float duration) {
        yield return new WaitForSeconds(duration);
        this.megaHeal.SetActive(false);
    }
}
