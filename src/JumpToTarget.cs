/*
 * Runs a jumping enemy's attack cycle. While the enemy is not airborne, Update polls
 * CheckForAttacks, which picks a standard jump or, after a random number of those, a charge jump
 * or a volley of quick hops, and sets an animator trigger. StartJump is called from outside this
 * class after the trigger; it tweens the jump and shows a danger indicator. onJumpFinished then
 * deals area damage, hides indicators and triggers the landing, and OnFinishLand restores movement
 * and clears the jumping flag. currentAttack is shared by every step, and the jumping flag gates
 * the whole cycle.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class JumpToTarget : MonoBehaviour
{
    /// <summary>
    /// Seconds between standard jumps at full health; JumpInterval halves it at low health.
    /// </summary>
    [SerializeField] float jumpInterval;

    /// <summary>
    /// Inclusive bounds for how many standard jumps come before each special attack.
    /// </summary>
    [SerializeField] int minBasicAttacks;
    [SerializeField] int maxBasicAttacks;
    /// <summary>
    /// Starts at 0 with basicAttacksMade also 0, so the first check skips the timer and goes
    /// straight to a special attack.
    /// </summary>
    int basicAttacksNeeded;
    int basicAttacksMade;

    [Header("Attack Settings")]

    [SerializeField] JumpAttackData standardAttack;
    /// <summary>
    /// Attacks are told apart by comparing currentAttack against these references.
    /// </summary>
    [SerializeField] JumpAttackData chargeAttack;
    [SerializeField] JumpAttackData volleyAttack;

    [Header("Standard Jump")]
    [SerializeField] float jumpGroundTravelSpeed = 20;

    [Header("Charge Jump")]
    [SerializeField] float chargeJumpFlightDuration = 1;
    [SerializeField] float chargeJumpHeight = 10;

    [Header("Volley")]
    [SerializeField] int volleyAmount;
    [SerializeField] float volleyJumpHeight;
    [SerializeField] float volleyJumpTime;

    /// <summary>
    /// At or below half of max health the wait halves; with an interval of 4 and 50 of 100 health,
    /// jumps come every 2 seconds.
    /// </summary>
    float JumpInterval {
	get {
	    if (enemy.CurrentHealth <= enemy.TypeStats.MaxHealth / 2)
	    {
		return jumpInterval / 2;
	    }
	    return jumpInterval;
	}
    }
    
    [System.Serializable]
    public class JumpAttackData
    {
	public int jumpDamage;
	public float jumpDamageRadius;

	/// <summary>
	/// StartJump aims at the target only when it is at least this far away.
	/// </summary>
	public float minimumRange;
	public bool knockback;
    }

    [Header("References")]
    [SerializeField] SpriteRenderer smallIndicator;
    [SerializeField] SpriteRenderer largeIndicator;
    [SerializeField] GameObject jumpImpact;
    [SerializeField] VariableSound impactSound;

    [SerializeField] LayerMask jumpDamageTargets;
    [SerializeField] Transform jumpTransform;
    [SerializeField] Transform feetPivot;

    Animator animator;
    StupidEnemy enemy;
    Collider2D myCollider;
    Pathfinding.AIPathDD pathfinder;

    float timer;
    bool jumping;
    JumpAttackData currentAttack;
    int volleyAttacksRemaining;

    void Start()
    {
        enemy = GetComponent<StupidEnemy>();
	pathfinder = GetComponent<Pathfinding.AIPathDD>();
	animator = GetComponent<Animator>();
	myCollider = GetComponent<Collider2D>();

	// Replaces the prefab references with instances under feetPivot, so later calls move and
	// toggle these copies.
	largeIndicator = Instantiate(largeIndicator, feetPivot);
	smallIndicator = Instantiate(smallIndicator, feetPivot);
    }

    void Update()
    {
	// Polling stops when an attack starts and resumes only after OnFinishLand's delayed call
	// clears jumping.
	if(!jumping)
	{
	    CheckForAttacks();
	}
    }

    void CheckForAttacks()
    {
	// Remaining volley hops start with no timer wait, each one after the previous landing.
	if(volleyAttacksRemaining > 0)
	{
	    volleyAttacksRemaining--;
	    TriggerVolleyAttack();
	    jumping = true;
	    return;
	}

	timer += Time.deltaTime;

	bool enoughBasicAttacks = basicAttacksMade >= basicAttacksNeeded;

	// Standard jumps wait for the interval, but once enough have been made the special attack
	// fires without waiting.
	if (timer < JumpInterval && !enoughBasicAttacks) { return; }

	if (!enoughBasicAttacks)
	{
	    TriggerStandardAttack();
	    basicAttacksMade++;
	}
	else
	{
	    basicAttacksMade = 0;
	    // The upper bound gets +1 because the int overload of Random.Range excludes it; bounds 2
	    // and 4 give 2, 3 or 4.
	    basicAttacksNeeded = Random.Range(minBasicAttacks, maxBasicAttacks + 1);

	    IDamagable target = enemy.currentTarget;
	    // The Equals(null) check catches a destroyed Unity object that is still held through the
	    // interface.
	    bool closeEnoughForVolley = target != null &&
			!target.Equals(null) &&
			Vector2.Distance(transform.position, target.Position)
			<= volleyAttack.jumpDamageRadius * 1.5f; // The volley attack extends a little bit out.

	    if (Random.value > 0.5f && closeEnoughForVolley)
	    {
		// Minus one because the hop triggered here is the first of the volley.
		volleyAttacksRemaining = volleyAmount - 1;
		TriggerVolleyAttack();
		// The small indicator stays under the feet for the whole volley and is hidden only after
		// the last hop.
		SpawnDangerIndicator(smallIndicator);

		EntityBuffs buffs = enemy.GetComponent<EntityBuffs>();
		// The speed buff is keyed by this component and is removed when the last volley hop lands.
		buffs.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 2);
	    }
	    else
	    {
		TriggerChargeAttack();
	    }
	    
	}

	jumping = true;
	timer = 0;
    }

    void TriggerStandardAttack()
    {
	currentAttack = standardAttack;
	animator.SetTrigger("Jump");
	// Pathfinding is off so only the tween moves the body; volley hops leave it on.
	pathfinder.enabled = false;
    }
    void TriggerChargeAttack()
    {
	currentAttack = chargeAttack;
	animator.SetTrigger("ChargeJump");
	pathfinder.enabled = false;
    }
    void TriggerVolleyAttack()
    {
	currentAttack = volleyAttack;
	animator.SetTrigger("QuickJump");
    }

    public void StartJump()
    {
	// Do standard and charge attacks;
	if(currentAttack != volleyAttack)
	{
	    IDamagable target = enemy.currentTarget;

	    Vector3 myPosition = transform.position;
	    bool hasTarget = target != null && !target.Equals(null);
	    // False when there is no target, which also sends the jump to a random point.
	    bool isMinimumRange = hasTarget && Vector2.Distance(myPosition, target.Position) >= currentAttack.minimumRange;
	    // The fallback is a random point within 25 units of the world origin, not of the enemy.
	    Vector3 targetPos = (hasTarget && isMinimumRange) ? target.Position : (Vector3)Random.insideUnitCircle * 25;

	    if(!isMinimumRange)
	    {
		// Forces next attack to be valid, will forcibly switch up attack type
		basicAttacksMade = currentAttack == standardAttack ? basicAttacksNeeded : basicAttacksNeeded - 1;
	    }

	    // Snaps the landing point to the nearest pathfinding position.
	    targetPos = PathfindingHelper.ClosestPosition(targetPos);
	    

	    if(currentAttack == chargeAttack) { SpawnDangerIndicator(largeIndicator, targetPos); }
	    else { SpawnDangerIndicator(smallIndicator, targetPos); }

	    float distance = Vector2.Distance(myPosition, targetPos);
	    // A standard jump of 10 units at speed 20 takes 0.5 seconds and rises 0.5 units; a charge
	    // jump has a fixed duration and height.
	    float airTime = currentAttack == chargeAttack ? chargeJumpFlightDuration : distance / jumpGroundTravelSpeed;
	    float height = currentAttack == chargeAttack ? chargeJumpHeight : distance / jumpGroundTravelSpeed;


	    // Moves the body in a straight line from start to landing point; onJumpFinished runs when
	    // this tween completes.
	    DOVirtual.Float(0, 1, airTime, (float f) =>
	    {
		transform.position = Vector3.Lerp(myPosition, targetPos, f);
	    }).OnComplete(onJumpFinished);

	    // Rises for half the air time, then the yoyo loop brings it back down, so the arc ends as
	    // the flight does.
	    jumpTransform.DOLocalMoveY(jumpTransform.localPosition.y + height, airTime / 2f).SetLoops(2, LoopType.Yoyo);

	    // Both are switched back on in OnFinishLand.
	    myCollider.enabled = false;
	    enemy.enabled = false;

	    animator.SetFloat("LandingSpeed", 0);
	}
	else
	{
	    // Do volley jump
	    jumpTransform.DOLocalMoveY(jumpTransform.localPosition.y + volleyJumpHeight, volleyJumpTime / 2f).SetLoops(2, LoopType.Yoyo).OnComplete(onJumpFinished);

	    animator.SetFloat("LandingSpeed", 1f);
	}
    }

    void SpawnDangerIndicator(SpriteRenderer indicator, Vector3 pos)
    {
	SpawnDangerIndicator(indicator);
	// Detaching keeps the indicator at the landing point while the enemy flies.
	indicator.transform.SetParent(null);
	indicator.transform.position = pos;
    }

    void SpawnDangerIndicator(SpriteRenderer indicator)
    {
	indicator.gameObject.SetActive(true);
	indicator.transform.SetParent(feetPivot);
	indicator.transform.localPosition = Vector3.zero;

	// Fades in from zero up to the indicator's own alpha over 0.25 seconds, on scaled time.
	Color c = indicator.color;
	float endAlpha = c.a;
	c.a = 0;
	indicator.color = c;
	indicator.DOFade(endAlpha, 0.25f).SetUpdate(false);
    }
    void HideDangerIndicator(SpriteRenderer indicator)
    {
	indicator.gameObject.SetActive(false);
	// Reparenting to the feet lets the next spawn start from there.
	indicator.transform.SetParent(feetPivot);
	indicator.transform.localPosition = Vector3.zero;
    }

    void CheckIfIndicatorsShouldHide()
    {
	// Hops before the last one in a volley keep the indicator and the buff.
	if(currentAttack == volleyAttack && volleyAttacksRemaining <= 0)
	{
	    HideDangerIndicator(smallIndicator);

	    EntityBuffs buffs = enemy.GetComponent<EntityBuffs>();
	    buffs.BuffAccounting.RemoveBuff(this, BuffType.SpeedFactor);
	}
	else if (currentAttack == chargeAttack)
	{
	    HideDangerIndicator(largeIndicator);
	}
	else if (currentAttack == standardAttack)
	{
	    HideDangerIndicator(smallIndicator);
	}
    }

    void onJumpFinished()
    {
	// Indicators are hidden first, then damage and effects play at the landing spot, then the Land
	// trigger fires.
	CheckIfIndicatorsShouldHide();

	dealDamageInJumpRadius();
	spawnImpactParticle();

	GameObjectSingleton<SoundSpawner>.Instance.PlaySound(impactSound);
	if (animator == null || animator.Equals(null)) { return; } // zombie died
	animator.SetTrigger("Land");
    }

    // Using this to give the zombie a little bit of a delay before...
    // continuing his movement.
    public void OnFinishLand()
    {
	pathfinder.enabled = true;
	enemy.enabled = true;
	// Pathfinding and the enemy resume at once; the collider and the next attack check come back
	// 0.1 seconds later.
	DOVirtual.DelayedCall(0.1f, () => {
	    myCollider.enabled = true;
	    jumping = false;
	});
    }

    void spawnImpactParticle()
    {
	// The impact effect appears 2 units below the enemy and is destroyed after 2 seconds.
	Destroy(Instantiate(jumpImpact, new Vector3(transform.position.x, transform.position.y-2, transform.position.z), Quaternion.identity), 2f);
    }

    void dealDamageInJumpRadius()
    {
	
	// Collects the IUnit of every collider on the target layers within the attack radius;
	// colliders without one are dropped.
	IUnit[] targets = Physics2D.OverlapCircleAll(transform.position, 
	    currentAttack.jumpDamageRadius, jumpDamageTargets).Select((Collider2D c) => {
	    return c.GetComponent<IUnit>();
	}).Where((IUnit c) =>
	{
	    return c != null;
	}).ToArray();

	foreach(IUnit target in targets)
	{
	    MonoBehaviour targetComponent = target as MonoBehaviour;

	    target.DealDamage(new Damage()
	    {
		damage = currentAttack.jumpDamage,
		isCrit = false,

		dealer = enemy
	    });

	    if(currentAttack.knockback)
	    {
		Vector3 offset = targetComponent.transform.position - transform.position;
		// Pushes the target 3 units straight away from the enemy's centre over 0.66 seconds; a
		// target 1 unit to the right ends up 3 units further right.
		Vector3 knockbackPos = targetComponent.transform.position + (offset.normalized * 3);

		knockbackPos = PathfindingHelper.ClosestPosition(knockbackPos); // edge case where they get knocked inside a wall

		targetComponent.transform.DOMove(knockbackPos, 0.33f * 2);
	    }
	}
    }
}
