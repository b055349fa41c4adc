/*
 * Character boost that subscribes to the kill observer and heals the chosen character by a fixed
 * amount whenever that character is the dealer of a destroyed damagable.
 */
using UnityEngine;

public class LeaderHealOnKill : AbstractCharacterBoostEffect
{
   [SerializeField] private int amount;
   [SerializeField] private string description;
   
   public override string Description
   {
      get
      {
         // The heal amount fills the first placeholder of the localized description.
         var amounts = new string[] {amount.ToString()};
         return string.Format(Loca.Get(description), amounts);
      }
   }

   private CharacterBehaviour currentCharacter;
   private KillObserver killObserver;
   
   
   public override void ActivateBoostForCharacter(CharacterBehaviour character)
   {
      currentCharacter = character;
      killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
      killObserver.DestroyedDamagable += OnDestroyedDamagable;
   }

   private void OnDestroyedDamagable(IDamagable arg1, IDamageDealer dealer)
   {
      // Compares the dealer with the stored character by reference; kills by anyone else are
      // ignored.
      if (currentCharacter != null && dealer == currentCharacter)
      {
         currentCharacter.Character.Stats.Heal(amount);
      }
   }

   public override void DisableBoostForCharacter(CharacterBehaviour character)
   {
      // Unsubscribes from the observer saved on activation; the character argument is not used.
      killObserver.DestroyedDamagable -= OnDestroyedDamagable;
   }
}
