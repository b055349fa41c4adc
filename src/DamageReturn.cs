/*
 * Reflects part of received damage back to its dealer. On each hit to the owning character, it
 * shows the item icon as world feedback over the damaged target. It then deals a copy of the
 * damage, scaled by returnFactor, to the dealer if that dealer is damageable.
 */
using UnityEngine;

public class DamageReturn : MonoBehaviour
{


    private CharacterBehaviour myCharacter;
    [SerializeField]
    private float returnFactor;
    public float ReturnFactor { get { return returnFactor; } set { returnFactor = value; } }

    [SerializeField]
    private BaseItemDefinition itemRef;

    [SerializeField]
    private float feedbackShowTime;

    ItemFeedbackManager itemFeedbackManager;

    /// <summary>
    /// Static, so it is shared by all instances: a returned hit that lands on another reflecting
    /// character is not reflected again, which stops endless back-and-forth. The feedback icon is
    /// still shown for that nested hit.
    /// </summary>
    private static bool returningDamage;

    void OnEnable()
    {
        myCharacter = GetComponent<CharacterBehaviour>();
        myCharacter.ReceivedDamage += ReceivedDamage;
    }

    void OnDisable()
    {
        if (myCharacter == null)
            return;

        myCharacter.ReceivedDamage -= ReceivedDamage;
    }

    void ReceivedDamage(IDamagable damagable, Damage damage)
    {

        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }

        itemFeedbackManager.PlaceWorldFeedbackOnPivot(itemRef.Icon, feedbackShowTime, (damagable as MonoBehaviour).transform, false);

        if (returningDamage)
            return;

        var clonedReturn = damage;
        clonedReturn.damage *= returnFactor;
        returningDamage = true;
        try
        {
            (damage.dealer as IDamagable)?.DealDamage(clonedReturn);
        }
        finally
        {
            // Reset in finally so that an exception in DealDamage cannot leave reflection switched
            // off for good.
            returningDamage = false;
        }
    }
}
