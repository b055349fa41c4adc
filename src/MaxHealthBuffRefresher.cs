/*
 * Keeps current health in step with health buffs on the child character: an added buff raises
 * current health by its value, and a removed one lowers it again.
 */
using UnityEngine;

public class MaxHealthBuffRefresher : MonoBehaviour
{
    private BuffAccounting buffAccounting;
    private CharacterBehaviour character;

    private void Start()
    {
        character = GetComponentInChildren<CharacterBehaviour>();
        buffAccounting = character.BuffAccounting as BuffAccounting;
        buffAccounting.BuffAdded += OnBuffAdded;
        buffAccounting.BuffRemoved += OnBuffRemoved;
    }

    private void OnBuffRemoved(int buff, float value)
    {
        // Dead characters are left alone, since the clamp below would otherwise raise them to 1.
        if (character.Character.Stats.IsDead)
        {
            return;
        }
        
        if (buff == Buff.Health)
        {
            // Below max, the buff value is taken off and clamped to 1..MaxHealth. At 80 of 100,
            // losing a 20 buff gives 60, and at 15 it gives 1, so removal never kills. At or above
            // max, health is only clamped down to the MaxHealth read here.
            if (character.Character.Stats.CurrentHealth < character.Character.Stats.MaxHealth)
            {
                character.Character.Stats.SetCurrentHealth(Mathf.Clamp(character.Character.Stats.CurrentHealth - value, 1,
                    character.Character.Stats.MaxHealth));
            }
            else
            {
                character.Character.Stats.SetCurrentHealth(Mathf.Clamp(
                    character.Character.Stats.CurrentHealth , 1,
                    character.Character.Stats.MaxHealth));
            }
        }
    }

    private void OnBuffAdded(int buff, float value)
    {
        if (buff == Buff.Health)
        {
            character.Character.Stats.SetCurrentHealth(character.Character.Stats.CurrentHealth + value);
        }
    }

    private void OnDestroy()
    {
        buffAccounting.BuffAdded -= OnBuffAdded;
        buffAccounting.BuffRemoved -= OnBuffRemoved;
    }
}
