/*
 * Drops the parent character to 1 health on start, then heals it back in equal steps of MaxHealth
 * / Duration * intervall. It destroys its own game object after Duration / intervall heals.
 */
using UnityEngine;

public class UnstableMedicine : MonoBehaviour
{
    private CharacterBehaviour myChar;
    private RAGameManager gameManager;
    [SerializeField] private float intervall;
    [SerializeField] private float duration;

    public float Duration
    {
        get => duration;
        set => duration = value;
    }

    private bool isHealing = false;
    private float lastHealTime = 0f;
    private int numberOfHeals = 0;

    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        TriggerHeal();
    }

    private void Update()
    {
        if (!isHealing)
            return;

        if (Time.time >= lastHealTime + intervall)
        {
            lastHealTime = Time.time;
            // With Duration 10 and intervall 2, each heal restores 20% of max health, and five
            // heals restore all of it.
            myChar.Character.Stats.Heal(myChar.Character.Stats.MaxHealth / Duration * intervall);
            numberOfHeals++;

            // The count is compared against a float, so 10 / 3 gives four heals.
            if (numberOfHeals >= Duration/intervall)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void TriggerHeal()
    {
        numberOfHeals = 0;
        // Deals damage equal to current health minus one, for example 79 at 80 health.
        myChar.DealDamage(new Damage { damage = myChar.Character.Stats.CurrentHealth - 1});
        isHealing = true;
    }
}
