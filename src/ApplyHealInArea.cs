/*
 * Area effect that heals every character in range on each pulse, but only while a wave is running.
 */
using UnityEngine;

public class ApplyHealInArea : PulsingAreaOfEffect
{
    [SerializeField] private float duration = 10;
    [SerializeField] private float healPerSecond = 50;
    [SerializeField] private VariableSound healSound;

    RAGameManager manager;

    public float HealPerSecond { get => healPerSecond; set => healPerSecond = value; }

    protected override void onEnableImpl()
    {
        // The sound is optional; a null healSound skips playback.
        if (healSound != null)
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(healSound, transform.position);

        manager = RAGameManager.FindInstance();
    }

    protected override void tick()
    {
        if (!manager.WaveInfo.IsWaveRunning)
            return;

        foreach (var character in targetsInArea<CharacterBehaviour>())
        {
            // Scales the per-second rate to the pulse length: 50 per second with a 0.5 s interval
            // heals 25 per tick.
            character.Character.Stats.Heal(healPerSecond * EffectInterval);
        }
    }
}
