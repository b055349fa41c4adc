/*
 * At start, looks up the scene's BaseAttackUnitSpecifier. If it finds one, the event marks itself
 * Active and enables the specifier's attackable objects. Cleanup disables them again.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Events/Base Attack Event")]
public class BaseAttackEvent : AbstractGameEvent
{
    BaseAttackUnitSpecifier unitSpecifier;

    public override void StartEvent()
    {
        unitSpecifier = FindObjectOfType<BaseAttackUnitSpecifier>();
        if (!unitSpecifier)
            return;
        
        Active = true;
        unitSpecifier.Activate();
        
    }

    public override void CleanupEvent()
    {
        Active = false;
        unitSpecifier.Deactivate();
    }
}
