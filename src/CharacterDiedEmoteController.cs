/*
 * Makes this character look Shocked when a nearby teammate is completely damaged. Start subscribes
 * to the damage events of each survivor alive in the team at that moment. It stores one matching
 * unsubscribe action per subscription, and OnDestroy runs them all. Survivors that join the team
 * later are not watched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDiedEmoteController : AbstractEmoteController
{

    #region Methods

    protected override void Start()
    {
        base.Start();
        myCharacter = GetComponentInParent<CharacterBehaviour>();
        survivorSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();
        foreach (var item in survivorSpawner.AliveSurvivorsInTeam)
        {
            // A fresh local per loop pass lets each closure detach from exactly the object it
            // subscribed to, whatever the alive list holds later.
            IDamagable characterDamagable = item;
            characterDamagable.ReceivedDamage += HealthChanged;
            unsubscriptionActions.Add(
                () => { characterDamagable.ReceivedDamage -= HealthChanged; }
            );
        }
    }

    private void OnDestroy()
    {
        foreach (var action in unsubscriptionActions)
        {
            action.Invoke();
        }
    }

    private void HealthChanged(IDamagable damagable, Damage damage)
    {
        if (damagable == null)
        {
            return;
        }
        // The character's own damage is ignored.
        if (damagable == myCharacter)
        {
            return;
        }
        // Only a CharacterBehaviour has a Position here, so other damagables are skipped. Distance
        // is measured in the XY plane only.
        if (damagable.IsCompletelyDamaged && damagable is CharacterBehaviour && Vector2.Distance(myCharacter.Position, ((CharacterBehaviour)damagable).Position) <= TriggerRange)
        {
            // Passing force as true bypasses the global emote cooldown for this reaction.
            emoteController.TryToDisplayEmote(Emote.Shocked, true);
        }
    }



    #endregion Methods

    #region Fields

    [SerializeField]
    private float TriggerRange;

    private SurvivorManager survivorSpawner;

    private CharacterBehaviour myCharacter;

    private readonly List<Action> unsubscriptionActions = new List<Action>();

    #endregion Fields
}
