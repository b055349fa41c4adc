/*
 * Raises each survivor added later to at least this character's level, starting five seconds after
 * Start; survivors already at or above that level are left unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class LevelNewSurvivors : MonoBehaviour
{
    CharacterBehaviour myChar;

    SurvivorManager survivorManager;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        // The subscription waits 5 seconds, and the this == null check skips it if the component
        // was destroyed in the meantime.
        DOVirtual.DelayedCall(5f, () =>
        {
            if (this == null) return;
            survivorManager.SurvivorAdded += equalizeLevel;
        });
        
    }
    private void OnDestroy()
    {
        survivorManager.SurvivorAdded -= equalizeLevel;
    }

    private void equalizeLevel(CharacterBehaviour obj)
    {
        if(obj.Character.Stats.Level < myChar.Character.Stats.Level)
        {
            // Level rises one step at a time, so going from 2 to 5 takes three increments.
            while(obj.Character.Stats.Level < myChar.Character.Stats.Level)
            {
                obj.Character.Stats.Level++;
            }
        }
    }
}
