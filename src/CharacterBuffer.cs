/*
 * Applies a list of buffs to a character for a fixed number of seconds, then removes them with a
 * DOTween delayed call.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterBuffer : MonoBehaviour
{
    [SerializeField] private BuffDefinition[] buffs;

    [SerializeField] private int length;

    public void BuffCharacter(CharacterBehaviour character)
    {
        foreach (var buff in buffs)
        {
            // Registered with this buffer as the source, which matches the removal key used in
            // RemoveBuffs.
            character.BuffAccounting.AddBuff(this, (int)buff.type, buff.amount);
        }

        DOVirtual.DelayedCall(length, () => RemoveBuffs(character));
    }

    private void RemoveBuffs(CharacterBehaviour character)
    {
        foreach (var buff in buffs)
        {
            character.BuffAccounting.RemoveBuff(this, (int)buff.type);
        }
    }
}
