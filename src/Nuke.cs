/*
 * Damages every tracked enemy once, after an optional warning. If SkipSound is set before Start,
 * the nuke waits half a second. Otherwise four warning sounds play back to back, followed by a
 * one-second wait. The explosion triggers an animation, a sound and a camera shake, then deals
 * fixed crit damage to each enemy, one per frame. The nuke destroys itself five seconds later.
 */
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class Nuke : MonoBehaviour, IDamageDealer {
    [SerializeField] private VariableSound ExplosionSound;
    [SerializeField] private Animator nukeAnimator;
    [SerializeField] private ZombieType[] typesToKill;
    private ProCamera2DShake shakeCam;
    [SerializeField] private VariableSound warningSound;

    public bool SkipSound { get; set; }

    public void SetSkipSound(bool skip) {
        this.SkipSound = skip;
    }

    private void Start() {
        this.shakeCam = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ProCamera2DShake>();
        if (this.SkipSound) this.ActivateNukeWithoutWarning();
        else this.ActivateNuke();
    }

    public void ActivateNuke() {
        this.StartCoroutine(this.playWarningSound());
    }

    public void ActivateNukeWithoutWarning() {
        this.StartCoroutine(this.delayExplosion());
    }

    private IEnumerator playWarningSound() {
        // i runs from 0 through 3, so the warning plays four times, and each wait matches the
        // clip's length.
        for (var i = 0; i <= 3; i++) {
            var go = GameObjectSingleton<SoundSpawner>.Instance.PlaySound(this.warningSound);
            yield return new WaitForSeconds(go.clip.length);
        }

        this.StartCoroutine(this.delayExplosion());
    }

    private IEnumerator delayExplosion() {
        var time = this.SkipSound ? 0.5f : 1f;
        yield return new WaitForSeconds(time);
        this.nukeAnimator.SetTrigger("Nuke");
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(this.ExplosionSound);
        this.shakeCam.Shake("LargeExplosion");
        var enemies = GameObjectSingleton<KillObserver>.Instance.AllStupidEnemies;
        foreach (var enemy in enemies) {
            // Yielding a frame before each hit spreads the damage over frames, and the null check
            // skips enemies destroyed in the meantime.
            yield return null;
            if (enemy != null)
                enemy.DealDamage(new Damage {damage = 400, isCrit = true, dealer = this});
        }
            

        Destroy(this.gameObject, 5);
    }
}
