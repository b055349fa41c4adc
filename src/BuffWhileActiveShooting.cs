/*
 * Adds one scalable buff to the parent character while the ShootAtPlayerTarget reports it is
 * shooting and removes it when shooting stops. The handler is subscribed in Start and unsubscribed
 * in OnDestroy.
 */
using UnityEngine;

public class BuffWhileActiveShooting : MonoBehaviour {
    [SerializeField] private ScalableBuffDefinition buff;
    private CharacterBehaviour myChar;
    private ShootAtPlayerTarget activeShooter;
    private void Start() {
        activeShooter = FindObjectOfType<ShootAtPlayerTarget>();
        myChar = GetComponentInParent<CharacterBehaviour>();
        activeShooter.OnShootingStateUpdated += checkBuff;
    }

    private void OnDestroy() {
        if(activeShooter != null) {
            activeShooter.OnShootingStateUpdated -= checkBuff;
        }
    }

    private void checkBuff(bool obj) {
        if(obj) {
            // The amount is fixed at the moment shooting starts, e.g. base 5, per level 1.5, level
            // 2 gives 8; removal uses the same source component and type.
            myChar.BuffAccounting.AddBuff(this, (int)buff.type, buff.BaseAmount + myChar.Character.Stats.Level * buff.PerLevelAmount);
        } else {
            myChar.BuffAccounting.RemoveBuff(this, (int)buff.type);
        }
    }
}
