/*
 * Fills the container on Start with a random weapon built from one of the possibleWeapons type
 * specifications, chosen uniformly.
 */
using UnityEngine;

public class RandomItemPickup : ItemContainer {
    [SerializeField]
    private WeaponTypeSpecification[] possibleWeapons;
    private void Start()
    {
        SetupItemContainer(WeaponBuilder.BuildRandomWeaponForType(possibleWeapons[Random.Range(0, possibleWeapons.Length)]));
    }
}
