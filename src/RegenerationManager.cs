/*
 * Heals its character by regenAmount every regenRate seconds, but only while a wave is running;
 * Heal is also public for direct calls.
 */
using UnityEngine;

public class RegenerationManager : MonoBehaviour
{
    private float lastRegenTime;
    private CharacterBehaviour myCharacter;

    [SerializeField]
    private float regenAmount;

    [SerializeField]
    private float regenRate;

    private RAGameManager gameManager;

    public float RegenRate
    {
        get => regenRate;
        set => regenRate = value;
    }

    public float RegenAmount
    {
        get => regenAmount;
        set => regenAmount = value;
    }

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        myCharacter = GetComponent<CharacterBehaviour>();
    }

    public void Heal(float amount)
    {
        myCharacter.Character.Stats.Heal(amount);
    }

    private void Update()
    {
        if (!gameManager)
            return;
        
        if (!gameManager.WaveInfo.IsWaveRunning)
            return;

        // This is checked per frame, so the real spacing rounds up to a frame: rate 2 and amount 5
        // give 5 HP about every 2 s. lastRegenTime does not move while no wave runs, so the first
        // frame of a wave can heal at once. A zero or negative amount turns regeneration off.
        if (lastRegenTime + regenRate > Time.time || regenAmount <= 0)
            return;

        Heal(regenAmount);
        lastRegenTime = Time.time;
    }
}
