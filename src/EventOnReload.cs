/*
 * Fires a UnityEvent whenever the parent character's current weapon reports a reload, and rebinds
 * to each new weapon when the character raises WeaponChanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EventOnReload : MonoBehaviour
{
  public UnityEvent OnReload;
  CharacterBehaviour character;
  WeaponInstance currentWeapon;

  void OnEnable()
  {
    // Cancels any pending setup coroutine before starting a new one.
    StopAllCoroutines();
    StartCoroutine(DelayedSetup());
  }

  IEnumerator DelayedSetup()
  {
    // Setup is deferred by one frame after enabling; the parent character and its stats are read
    // only after that frame.
    yield return null;
    character = GetComponentInParent<CharacterBehaviour>();
    character.Character.Stats.WeaponChanged += Setup;
    Setup(character.Character.Stats.WeaponItemSlot);
  }

  void OnDisable()
  {
    RemoveOldWeapon();
    if(character != null)
      character.Character.Stats.WeaponChanged -= Setup;
  }

  void Setup(WeaponInstance obj = null)
  {
    // Detaches from the previous weapon first, so only the current weapon triggers the event.
    RemoveOldWeapon();

    if (obj == null)
      return;

    currentWeapon = obj;

    currentWeapon.IsReloading += DoEvent;
  }

  void RemoveOldWeapon()
  {

    if (currentWeapon == null)
      return;

    currentWeapon.IsReloading -= DoEvent;
  }

  void DoEvent()
  {
    OnReload.Invoke();
  }
}
