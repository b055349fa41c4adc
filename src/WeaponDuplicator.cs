/*
 * Gives a dropped weapon a percentage chance, rolled once on Start, to spawn a copy of itself
 * holding the same weapon type. The copy is flung out from the original, and the item's icon is
 * shown in the feedback bar.
 */
using System;
using UnityEngine;

public class WeaponDuplicator : MonoBehaviour
{
    private LootableWeapon weapon;

    [SerializeField]
    private float chance = 0;
    [SerializeField]
    private BaseItemDefinition itemRef;

    [SerializeField]
    private float feedbackShowTime;

    public float Chance 
    {
        get
        {
            return chance;
        }
        
        set
        {
            chance = value;
        }
    }

    void Start()
    {
        weapon = GetComponent<LootableWeapon>();
        CheckChance(weapon.ContainedWeaponType);
    }

    void CheckChance(WeaponTypeSpecification obj)
    {
        // The integer Range yields 0 to 99, so chance is a percentage: 25 passes a quarter of
        // rolls, 0 never passes, and 100 or more always passes.
        if (UnityEngine.Random.Range(0,100) < chance)
        {
            var go = GameObject.Instantiate(this.gameObject);
            // The copy loses this component immediately, before its own Start runs, so it cannot
            // duplicate again.
            DestroyImmediate(go.GetComponent<WeaponDuplicator>());
            go.GetComponent<LootableWeapon>().ForceType(obj);
            go.ExplodeObjectToRandomPosition(transform.position, 0.5f,false);

            SingletonLookup.Instance.InstanceOfType<ItemFeedbackManager>()
                .PlaceBarFeedback(itemRef.Icon, feedbackShowTime);
        }
    }
}
