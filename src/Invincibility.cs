/*
 * Gives its parent character an invincibility buff when it starts and removes the buff when it is
 * destroyed. With no parent character it does nothing.
 */
using UnityEngine;

public class Invincibility : MonoBehaviour {
    private CharacterBehaviour character;

    private void Start() {
        this.character = this.GetComponentInParent<CharacterBehaviour>();
        this.character?.BuffAccounting.AddBuff(this, (int) BuffTypes.Invincibility, 1);
    }

    private void OnDestroy() {
        this.character?.BuffAccounting.RemoveBuff(this, (int) BuffTypes.Invincibility);
    }
}
