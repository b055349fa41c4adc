/*
 * An event whose start and cleanup do nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/BlankEvent")]
public class BlankEvent: AbstractGameEvent
{
    public override void CleanupEvent()
    {
      
    }

    public override void StartEvent()
    {
       
    }
}
