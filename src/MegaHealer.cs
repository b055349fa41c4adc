/*
 * Heals every alive survivor in the team by a fixed amount each second, from Heal until Stop, with
 * a sound and a visible effect. The flag ends the loop, and Stop also halts all coroutines at
 * once.
 */
using System.Collections;
using UnityEngine;

public class MegaHealer : MonoBehaviour {
    [SerializeField] private int healAmountPerSecond;
    private bool healEnabled;
    [SerializeField] private VariableSound healSound;
    [SerializeField] private GameObject megaHeal;

    public int HealAmountPerSecond {
        get => this.healAmountPerSecond;
        set => this.healAmountPerSecond = value;
    }

    private IEnumerator healRoutine() {
        var wait = new WaitForSeconds(1);
        while (this.healEnabled) {
            foreach (var c in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
                c.Character.Stats.Heal(this.HealAmountPerSecond);
            yield return wait;
        }
    }

    public void Heal() {
        this.healEnabled = true;
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(this.healSound);
        this.megaHeal.SetActive(true);
        this.StartCoroutine(this.healRoutine());
    }

    public void Stop() {
        this.healEnabled = false;
        this.StopAllCoroutines();
        this.megaHeal.SetActive(false);
    }
}
