/*
 * Adds a configured number of tokens to an energy type each time GiveEnergy is called.
 */
using UnityEngine;

public class EnergyCharger : MonoBehaviour {
    [SerializeField] private EnergyType type;
    [SerializeField] private int amount;

    public void GiveEnergy() {
        this.type.AddTokens(this.amount);
    }
}
