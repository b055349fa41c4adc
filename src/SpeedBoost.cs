/*
 * Adds a speed buff to the parent character at Start and removes it on destroy, keyed by this
 * component.
 */
using UnityEngine;

public class SpeedBoost : MonoBehaviour
{
    private CharacterBehaviour character;
    [SerializeField] private int speedIncrease;

    private void Start()
    {
        character = GetComponentInParent<CharacterBehaviour>();
        activateSpeedBoost();
    }

    private void activateSpeedBoost()
    {
        character.BuffAccounting.AddBuff(this, (int) Stat.Speed, speedIncrease);
    }

    private void OnDestroy()
    {
        character.BuffAccounting.RemoveBuff(this, (int) Stat.Speed);
    }
}
