/*
 * Revives a knocked-out teammate. Each alive survivor other than this character, and each survivor
 * added later, gets a HealthChanged handler that calls TryRessurect while this character is
 * visible and autonomous. A revival grants an invincibility flag, extra max health and full
 * health, and moves this character onto the revived one. When the revived character next receives
 * damage, the flag is removed and this character takes 9999 unblockable damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// reanimate hero that has been knocked out
/// </summary>
public class Lifeguard : MonoBehaviour
{
    CharacterBehaviour myChar;
    SurvivorManager survivorManager;

    /// <summary>
    /// Handlers are stored per survivor so the same delegate instance can be removed later;
    /// Dictionary.Add throws if a survivor is subscribed twice.
    /// </summary>
    readonly Dictionary<CharacterBehaviour, Action<float, float>> cachedActions = new Dictionary<CharacterBehaviour, Action<float, float>>();
    [SerializeField] AttachableParticleSystem healRepresentation;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        survivorManager.SurvivorAdded += addNewSurvivor;
        cachedActions.Clear();
        foreach (var c in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Where<CharacterBehaviour>((t) => t != myChar))
        {
            subcribeToCharacter(c);
        }
    }

    void subcribeToCharacter(CharacterBehaviour s)
    {
        cachedActions.Add(s, (o,n) =>
        {
            var c = s;
            if (!myChar.IsVisible || !myChar.Autonomous)
            {
                return;
            }
            TryRessurect(c);
        });
        s.Character.Stats.HealthChanged += cachedActions[s];

    }


    private void addNewSurvivor(CharacterBehaviour obj)
    {
        subcribeToCharacter(obj);
    }

    private void unsubscribeChar(CharacterBehaviour s)
    {
        if (cachedActions.TryGetValue(s, out var a))
        {
            // A destroyed Unity object compares equal to null, so its handler is not removed.
            if(s == null || s.Equals(null))
            {
                return;
            }
            s.Character.Stats.HealthChanged -= a;
        }
    }
    void TryRessurect(CharacterBehaviour charToRessurect)
    {

        // Only a character at zero or less health with no active invincibility flag is revived, so
        // no second revival happens while the flag holds.
        if (charToRessurect.Character.Stats.CurrentHealth > 0f || charToRessurect.BuffAccounting.ReadBuffSum(BuffType.InvincibilityActivationFlag) != 0f)
        {
            return;
        }
        // Unsubscribing first stops later health changes of the revived character from reaching
        // this component.
        unsubscribeChar(charToRessurect);
        charToRessurect.BuffAccounting.AddBuff(this, BuffType.InvincibilityActivationFlag, 1f);
        // Max health rises by ten per level of this character, so level 3 adds 30.
        charToRessurect.Character.Stats.IncreaseMaxHealth(myChar.Character.Stats.Level * 10);
        myChar.transform.position = charToRessurect.transform.position;
        charToRessurect.Character.Stats.SetCurrentHealth(charToRessurect.Character.Stats.MaxHealth);
        charToRessurect.ReceivedDamage += RemoveBuff;
        Instantiate(healRepresentation, charToRessurect.Position, Quaternion.identity).FollowTransform(charToRessurect.transform);
    }



    private void RemoveBuff(IDamagable arg1, Damage arg2)
    {
        if(!(arg1 is CharacterBehaviour returnedChar))
        {
            return;
        }

        returnedChar.BuffAccounting.RemoveBuff(this, BuffType.InvincibilityActivationFlag);
        returnedChar.ReceivedDamage -= RemoveBuff;

        myChar.DealDamage(new Damage() { damage = 9999f, damageType = DamageType.Unblockable });

    }

    private void OnDestroy()
    {
        if(survivorManager != null)
        {
            survivorManager.SurvivorAdded -= addNewSurvivor;
        }
        foreach(var c in cachedActions.Keys)
        {
           unsubscribeChar(c);
        }
    }
}
