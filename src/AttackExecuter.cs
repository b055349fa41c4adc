/*
 * Turns a character's attack requests into effects. Both attack methods raise BeforeAttack, build
 * a Damage through CalculatedDamage, play the weapon's sound and raise AfterAttack with that
 * Damage. Melee hands a hit point at weapon range to the child MeleeAttackRepresentation. Ranged
 * takes a bullet from the pool at the muzzle, scatters the aim by accuracy and fires it, ignoring
 * the shooter's and teammates' colliders. It also ejects a shell and shows the muzzle flash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class AttackExecuter : MonoBehaviour {
  private AudioSource audioSource;
  private Collider2D[] ignoreColliders;
  private MeleeAttackRepresentation mAttack;
  private Character myCharacter;
  private CharacterBehaviour myCharacterBehaviour;
  private Transform myTransform;

  [SerializeField] private ParticleSystem muzzleFlash;
  private Transform muzzleTransform;

  private void Start() {
    audioSource = GetComponent<AudioSource>();
    myCharacterBehaviour = GetComponent<CharacterBehaviour>();
    myCharacter = myCharacterBehaviour.Character;
    mAttack = GetComponentInChildren<MeleeAttackRepresentation>();

    myTransform = transform;
    muzzleTransform = muzzleFlash.transform;
  }

  /// <summary>
  /// The ignore list holds the own collider plus those of the team's alive survivors. It is rebuilt
  /// only on enable, so survivors who join later are not in it until the next enable.
  /// </summary>
  private void OnEnable() {
    var cols = new List<Collider2D>() {
      GetComponent<Collider2D>()
    };

    var additionalCols = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam
      .Select(c => c.GetComponent<Collider2D>());

    cols.AddRange(additionalCols);
    ignoreColliders = cols.ToArray();
  }

  public event Action BeforeAttack;
  public event Action<Damage> AfterAttack;

  public void ExecuteMeleeAttack(Vector2 pos, IWeaponStats item, float damage) {
    BeforeAttack?.Invoke();
    var myPos = myTransform.position;
    var aimDir = (Vector3) pos - myPos;
    // The hit point sits at weapon range along the aim direction, however near or far the clicked
    // position is.
    var hitPos = myPos + aimDir.normalized * item.Range;

    var myDamage = CalculatedDamage(damage);
    var toDamage = myDamage;
    toDamage.direction = aimDir;
    toDamage.origin = myPos;
    
    mAttack.ShowMeleeAttack(hitPos, toDamage, myCharacterBehaviour.Character.Stats.WeaponItemSlot);

    var ms = myCharacter.Stats.WeaponItemSlot.WeaponType.WeaponInformation.MeleeSound;

    playVariableSound(ms);

    AfterAttack?.Invoke(myDamage);
  }

  private void playVariableSound(VariableSound varSound) {
    if (varSound == null) {
      return;
    }

    var randomSound = varSound.GetNewSound();
    if (randomSound.clip == null) {
      return;
    }

    audioSource.clip = randomSound.clip;
    audioSource.pitch = randomSound.pitch;
    // Sounds are played at a fifth of their defined volume.
    audioSource.volume = randomSound.volume * 0.2f;
    audioSource.loop = false;
    audioSource.Play();
  }

  /// <summary>
  /// critChance is Luck times the product of CritModifier buffs, plus 1000 times the weapon's
  /// CritModifier sum when the magazine is full. A roll of 0–99 crits when it is below critChance /
  /// 10; Luck 100 with a product of 1 gives 10, a 10% chance.
  /// </summary>
  private float calculateCritDamage(float damage, out bool didCrit) {
    var critChance = myCharacter.Stats.Luck * myCharacterBehaviour.BuffAccounting.ReadBuffProduct(Buff.CritModifier);
    var weapon = myCharacter.Stats.WeaponItemSlot;
    var isMagFull = (weapon.CurrentAmmoInClip == weapon.AmmoInClip);

    if (isMagFull) {
      critChance += 1000 * weapon.BuffAccounting.ReadBuffSum(Buff.CritModifier);
    }

    var randomRoll = UnityEngine.Random.Range(0, 100);

    //chance 0 to 100
    didCrit = false;
    if (randomRoll >= critChance / 10)
      return damage;

    damage *= myCharacter.Stats.CritMultiplier;
    didCrit = true;

    // A crit with GainPowerFromCrit grants CritIncrease to the character, and removes it after 5
    // seconds.
    if (didCrit && weapon.BuffAccounting.HasBuff(Buff.GainPowerFromCrit)) {
      myCharacterBehaviour.BuffAccounting.AddBuff(this, Buff.CritIncrease,
        weapon.BuffAccounting.ReadBuffSum(Buff.GainPowerFromCrit));
      DOVirtual.DelayedCall(5f,
        () => { myCharacterBehaviour.BuffAccounting.RemoveBuff(this, Buff.CritIncrease); });
    }

    return damage;
  }

  public void ExecuteRangedAttack(IWeaponStats weaponStats, Vector2 targetPosition, float baseDamage, float accuracy) {
    BeforeAttack?.Invoke();
    // The scatter radius passed in is (100 - accuracy) / 100. Accuracy 80 gives 0.2, and accuracy
    // 100 or more gives 0.
    targetPosition += (Vector2)RandomExtension.RandomPointOnUnitCircle((100 - Mathf.Min(100, accuracy)) / 100f);

    var muzzlePos = muzzleTransform.position;

    var myWeapon = myCharacter.Stats.WeaponItemSlot;
    var wtSpec = myCharacter.Stats.WeaponItemSlot.WeaponType;

    var bulletTransform = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(
      wtSpec.WeaponInformation.BulletPrefab.transform,
      t => t.SetPositionAndRotation(muzzlePos, myTransform.rotation));

    var dmg = CalculatedDamage(baseDamage);

    var dir = new Vector2(
      targetPosition.x - muzzlePos.x,
      targetPosition.y - muzzlePos.y);
    dmg.direction = dir;

    var b = bulletTransform.GetComponent<IShootable>();

    var bullet = b as AbstractBullet;
    if (bullet != null) {
      // The current target is handed to the bullet through an "as" cast, so a target that is not
      // IDamagable arrives as null.
      if (myCharacterBehaviour.CurrentTarget != null) {
        bullet.SetSpecificTarget(myCharacterBehaviour.CurrentTarget as IDamagable);
      }

      bullet.SetWeaponBuffs(myWeapon.BuffAccounting);
    }

    b.ShootBullet(ignoreColliders, dir.normalized, weaponStats.BulletSpeed, dmg, weaponStats.Range);

    var bulletShell = wtSpec.WeaponInformation.BulletShell;
    if (bulletShell != null) {
      // The shell flies out 20 degrees off the shot's angle to the left axis.
      var dirAngle = Vector2.Angle(dir, Vector2.left);
      var shellDirAngle =
        dirAngle - 20;
      bulletShell.Explode(myTransform.position, dirAngle, shellDirAngle);
    }

    var ss = myWeapon.WeaponType.WeaponInformation.ShootSound;
    playVariableSound(ss);

    if (wtSpec.WeaponInformation.UseMuzzleFlash) {
      muzzleFlash.Emit(1);
    }

    AfterAttack?.Invoke(dmg);
  }

  /// <summary>
  /// Each call rolls a new crit, including its GainPowerFromCrit buff. The result is multiplied by
  /// 1 + IncreasedWeaponDamage and rounded up. Base 10, a crit at x2 and a buff of 0.15 give
  /// ceil(20 * 1.15) = 23.
  /// </summary>
  public Damage CalculatedDamage(float baseDamage) {
    bool didCrit;
    var critDamage = Mathf.Ceil(calculateCritDamage(baseDamage, out didCrit) *
      (1f + myCharacterBehaviour.BuffAccounting.ReadBuffSum(Buff.IncreasedWeaponDamage)));

    var d = new Damage() {
      damage = critDamage,
      damageType = myCharacter.Stats.WeaponItemSlot.WeaponType.WeaponInformation.BaseStats.DamageType,
      isCrit = didCrit,
      dealer = myCharacterBehaviour,
      origin = myCharacterBehaviour.Position
    };

    return d;
  }
}
