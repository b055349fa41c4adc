/*
 * Plays a reload sound for the parent character's equipped weapon, choosing it by how long the
 * reload lasts. It follows weapon swaps by moving its IsReloading subscription to the new weapon.
 * It drops its subscriptions once the character is completely damaged or this object is destroyed.
 */
using UnityEngine;

public class ReloadSoundFeedback : MonoBehaviour
{
    [System.Serializable]
    public struct ReloadSound
    {
        public float MaxReloadDuration;
        public VariableSound SoundToPlay;
    }

    [SerializeField] ReloadSound[] reloadSounds;

    CharacterBehaviour character;
    WeaponInstance currentWeapon;

    void Start()
    {
        character = GetComponentInParent<CharacterBehaviour>();
        character.Character.Stats.WeaponChanged += OnWeaponChanged;
        character.ReceivedDamage += OnCharacterRecievedDamage;

        // Hooks the weapon equipped at start without waiting for a change event.
        OnWeaponChanged(character.Character.Stats.WeaponItemSlot);
    }

    void OnDestroy()
    {
        RemoveCharacter();
        RemoveOldWeaponListener();
    }

    void RemoveCharacter()
    {
        if (character != null)
        {
            character.Character.Stats.WeaponChanged -= OnWeaponChanged;
            character.ReceivedDamage -= OnCharacterRecievedDamage;
        }
    }

    void RemoveOldWeaponListener()
    {
        if (currentWeapon != null)
        {
            currentWeapon.IsReloading -= OnStartReloading;
        }
    }

    void OnStartReloading()
    {
        float amount = currentWeapon.ReloadDuration;
        // Takes the first entry, in array order, whose MaxReloadDuration is at least the reload
        // duration, and otherwise the last entry. With entries of 1 and 3 seconds, a 2-second
        // reload plays the second, and a 5-second reload also falls back to the second.
        for (int i = 0; i < reloadSounds.Length; i++)
        {
            if (amount <= reloadSounds[i].MaxReloadDuration || i == reloadSounds.Length - 1)
            {
                GameObjectSingleton<SoundSpawner>.Instance.PlaySound(reloadSounds[i].SoundToPlay, transform.position);
                break;
            }
        }
    }

    void OnWeaponChanged(WeaponInstance newWeapon)
    {
        RemoveOldWeaponListener();
        if (newWeapon == null)
            return;

        currentWeapon = newWeapon;
        currentWeapon.IsReloading += OnStartReloading;
    }

    void OnCharacterRecievedDamage(IDamagable damagable, Damage damage)
    {
        if (character.IsCompletelyDamaged == false)
            return;

        RemoveOldWeaponListener();
        RemoveCharacter();
    }
}
