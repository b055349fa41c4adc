/*
 * Marker event: ModifierSlotMachine makes the next spin free when it rolls one.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "RA/Modifiers/Respin")]
public class ReSpin : AbstractGameEvent
{
    


    public override void CleanupEvent()
    {
        
    }

    public override void StartEvent()
    {
       
    }

}
