/*
 * During waves, heals this character by level + 1 every intervall seconds while its health is
 * below thresholdPercentage of max.
 */
using UnityEngine;

public class Regeneration : MonoBehaviour
{
    [SerializeField] float intervall;
    [SerializeField] float thresholdPercentage;
    CharacterBehaviour myChar;
    private float lastTime = 0f;
    RAGameManager gameManager;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
    }

    // Update is called once per frame
    void Update()
    {
        // With a threshold of 0.5 and max health 100, healing stops at 50 health.
        if(!gameManager.WaveInfo.IsWaveRunning || myChar.Character.Stats.CurrentHealth >= myChar.Character.Stats.MaxHealth * thresholdPercentage) { return; }
        if (lastTime + intervall <= Time.time)
        {
            myChar.Character.Stats.Heal(myChar.Character.Stats.Level + 1);
            // lastTime moves only when healing, so the first heal after dropping below the
            // threshold can be immediate.
            lastTime = Time.time;
        }
    }
}
