/*
 * Base behaviour for pooled projectiles. Awake caches the rigidbody, transform and collider, then
 * calls doAwake for subclass setup. A subclass arms the bullet by setting direction, travelSpeed,
 * maxDistanceToTravel and isShot. It then calls moveBullet each physics step and
 * checkDistanceTraveled each frame. A trail instance is taken from the pool on the first move
 * after each enable and follows the bullet. destroy hands both objects back to the pool, the trail
 * after a short delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class AbstractBullet : MonoBehaviour {
  protected Damage damage;

  /// <summary>
  /// Colliders whose contacts with this bullet were switched off, kept so OnEnable can switch them
  /// back on when the pooled bullet is reused for a new shot.
  /// </summary>
  private readonly List<Collider2D> ignoredColliders = new List<Collider2D>();
  protected Vector3 direction;
  private bool initializedTrail;
  protected bool isShot;

  private float _maxDistanceToTravel;
  protected float distanceTraveled;
  /// <summary>
  /// Assigning a new range also resets distanceTraveled, so each shot counts its distance from
  /// zero.
  /// </summary>
  protected float maxDistanceToTravel {
    get => _maxDistanceToTravel;
    set {
      _maxDistanceToTravel = value;
      distanceTraveled = 0;
    }
  }

  public BuffAccounting WeaponBuffAccounting { get; set; }

  protected Rigidbody2D myRigid;

  protected Transform myTrailTransform;
  protected bool trailNeedsRefreshing;

  [SerializeField] private Transform trailPrefab;
  protected Transform myTransform;
  [SerializeField]
  private float trailRemovageDelay = 0.1f;
  protected IDamagable specificTarget;

  protected float travelSpeed;
  protected Collider2D myCol;


  protected void Awake() {
    myRigid = GetComponent<Rigidbody2D>();
    myTransform = transform;
    myCol = GetComponent<Collider2D>();

    doAwake();
  }

  /// <summary>
  /// Runs each time the pool reactivates the bullet. It flags the trail for a fresh instance and
  /// restores collisions ignored during the previous shot; the Equals(null) test also skips Unity
  /// colliders that were destroyed meanwhile.
  /// </summary>
  private void OnEnable() {
    if (trailPrefab != null) {
      trailNeedsRefreshing = true;
    }

    if (myCol != null) {
      foreach (var i in ignoredColliders) {
        if (i != null && !i.Equals(null)) {
          Physics2D.IgnoreCollision(myCol, i, false);
        }
      }

      ignoredColliders.Clear();
    }
  }

  protected void ignoreCollision(Collider2D other) {
    Physics2D.IgnoreCollision(myCol, other);

    ignoredColliders.Add(other);
  }

  protected void clearTrail() {
    myTrailTransform = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(
      trailPrefab,
      null);

    myTrailTransform.position = myTransform.position;

    if (myTrailTransform == null) {
      return;
    }
    var tr = myTrailTransform.GetComponent<TrailRenderer>();
    if (tr != null) {
      tr.Clear();
    }

    var ps = myTrailTransform.GetComponent<ParticleSystem>();
    if (ps != null) {
      ps.Clear();
    }
  }

  protected virtual void doAwake() {
  }

  public void SetWeaponBuffs(BuffAccounting buffs) {
    WeaponBuffAccounting = buffs;
  }

  public void SetSpecificTarget(IDamagable specificTarget) {
    this.specificTarget = specificTarget;
  }

  protected void moveBullet() {
    if (!isShot) {
      return;
    }

    if (trailNeedsRefreshing) {
      clearTrail();
      trailNeedsRefreshing = false;
    }

    // Velocity is reassigned on every call rather than once, so a velocity zeroed elsewhere (as
    // after a pierce) is restored on the next call.
    myRigid.velocity = direction * travelSpeed;

    if (myTrailTransform == null) {
      return;
    }
    myTrailTransform.position = myTransform.position;
  }

  protected void destroy() {
    if (myTrailTransform != null) {
      // The lambda captures this local, so the delayed return still targets this trail even if
      // clearTrail assigns a new one to the field first.
      var cachedBullet = myTrailTransform;
      DOVirtual.DelayedCall(trailRemovageDelay,
        () => { GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(cachedBullet); }, false);
    }

    GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTransform);
    isShot = false;
  }

  protected void checkDistanceTraveled() {
    distanceTraveled += myRigid.velocity.magnitude * Time.deltaTime;
    // The bullet keeps flying past its range until 125% of it; with a range of 10 it is returned
    // at 12.5.
    if (distanceTraveled >= maxDistanceToTravel * 1.25f) {
      destroy();
    }
  }

  /// <summary>
  /// Zero within range, then rising linearly to 1 at 125% of range. With range 10 and 11.25
  /// traveled: (11.25 - 10) / 2.5 = 0.5.
  /// </summary>
  protected float DamageFallOff {
    get {
      if (distanceTraveled < maxDistanceToTravel) {
        return 0;
      }

      return (distanceTraveled - maxDistanceToTravel) / (maxDistanceToTravel * 0.25f);
    }
  }
}
