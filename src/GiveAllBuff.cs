/*
 * Adds the configured buffs to every character found in the scene, and later removes those buffs
 * again with this component as the source.
 */
using UnityEngine;

public class GiveAllBuff : MonoBehaviour {
    [SerializeField] private BuffStruct[] buffs;

    public void DoBuff() {
        // Only characters present at the moment of the call receive the buffs.
        foreach (var character in FindObjectsOfType<CharacterBehaviour>())
            foreach (var buff in this.buffs)
                character.BuffAccounting.AddBuff(this, (int) buff.type, buff.amount);
    }

    public void EndBuff() {
        foreach (var character in FindObjectsOfType<CharacterBehaviour>())
            foreach (var buff in this.buffs)
                character.BuffAccounting.RemoveBuff(this, (int) buff.type);
    }
}
