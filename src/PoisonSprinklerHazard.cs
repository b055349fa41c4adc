/*
 * Cycles a hazard forever between an active phase and a cooldown phase. The active phase enables
 * the damage area, the sound and the particles. StartSprinkler and StopSprinkler each schedule the
 * other through a DOTween delayed call, and the current tween is kept so it can be killed when the
 * object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class PoisonSprinklerHazard : MonoBehaviour
{
    [SerializeField] private float activeTime;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private float cooldownTime;
    [SerializeField] private ApplyDamageWhileActive damageArea;
    [SerializeField] private GameObject particleEffect;
    private Tween activeTween;

    private void Start()
    {
        StartSprinkler();
    }

    private void OnDestroy()
    {
        // Killing without completing keeps the pending callback from running on a destroyed
        // object.
        activeTween?.Kill(false);
    }

    public void StartSprinkler()
    {
        damageArea.IsActive = true;
        audioSource.Play();
        particleEffect.SetActive(true);
        // Only the latest scheduled call is stored, so calling StartSprinkler by hand would leave
        // an earlier tween running alongside the new one.
        activeTween = DOVirtual.DelayedCall(activeTime, StopSprinkler);
    }

    public void StopSprinkler()
    {
        damageArea.IsActive = false;
        audioSource.Stop();
        particleEffect.SetActive(false);
        activeTween = DOVirtual.DelayedCall(cooldownTime, StartSprinkler);
    }
}
