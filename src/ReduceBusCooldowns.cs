/*
 * Shortens the truck's initial cooldown and engine start time according to this character's level,
 * recomputes them on every level change, and restores the original values when destroyed.
 */
using UnityEngine;

public class ReduceBusCooldowns : MonoBehaviour
{
    float defaultCooldownTime;
    float defaultStartUpTime;
    CharacterBehaviour myChar;
    BackToTruckManager truckManager;
    void Start()
    {
        truckManager = GameObjectSingleton<BackToTruckManager>.Instance;
        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.Character.Stats.OnLevelChanged += reduceBusTimes;
        defaultCooldownTime = truckManager.InitialCooldown;
        defaultStartUpTime = truckManager.EngineStartDuration;
        // Applies the reduction immediately; the argument is not used.
        reduceBusTimes(0);
    }

    private void reduceBusTimes(int obj)
    {
        // Always computed from the cached defaults, so changes do not stack: a default of 30 at
        // level 2 gives 30 - 9 = 21, and clamping keeps the result between 0 and the default.
        truckManager.InitialCooldown = Mathf.Clamp( defaultCooldownTime  - (3 + myChar.Character.Stats.Level * 3), 0f,defaultCooldownTime);
        // A default of 2 at level 3 gives 2 - 0.6 = 1.4.
        truckManager.EngineStartDuration = Mathf.Clamp(defaultStartUpTime - (1 + myChar.Character.Stats.Level) * .15f, 0f, defaultStartUpTime);
    }

    private void OnDestroy()
    {
        if(myChar != null && myChar.Character != null )
        {
            myChar.Character.Stats.OnLevelChanged -= reduceBusTimes;
        }
        if(truckManager != null)
        {
            truckManager.InitialCooldown = defaultCooldownTime;
            truckManager.EngineStartDuration = defaultStartUpTime;
        }
    }
}
