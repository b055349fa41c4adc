/*
 * Gives a house health that damage lowers, stepping its sprite through damage stages and, once
 * health reaches zero, raising completion events and relaying the linked lootable house's Looted
 * event as BuildingLooted. At Start it finds a door under the parent object: a
 * LootableHouseDoorTarget first, otherwise any child whose name contains "door". It tags that door
 * with the marker and prepares the linked lootable house, leaving it inactive. DealDamage raises
 * BeforeDamage, subtracts health and updates the sprite, then raises ReceivedDamage. Damage is
 * ignored once the house is destroyed or while IsDamagable is false.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DestroyableHouse : MonoBehaviour, IDamagable
{
    [SerializeField] private Sprite[] damageImages;
    
    [SerializeField] private Transform door;

    public SpriteRenderer HouseRenderer => houseRenderer;
    [SerializeField] private SpriteRenderer houseRenderer;

    [SerializeField] private LootableHouse lootableHouse; 
    [SerializeField] private GameObject lootShine;
    [SerializeField] private bool isDamagable = true;
    [SerializeField] private float maxHealth;
    private float currentHealth;

    public event Action<IDamagable, Damage> ReceivedDamage;
    public UnityEvent onCompletelyDamaged;

    /// <summary>
    /// Compares the health fraction, so it is true whenever currentHealth is zero or below.
    /// </summary>
    public bool IsCompletelyDamaged => RemainingLifePercentage <= 0;

    public event Action BuildingLooted;
    public event Action<IDamagable, Damage> BeforeDamage;
    

    /// <summary>
    /// A fraction, not a percent: 1 is full health. It drops below 0 when a hit overshoots, because
    /// currentHealth is never clamped.
    /// </summary>
    public float RemainingLifePercentage => currentHealth / maxHealth;


    public Vector3 Position => transform.position;

    public bool IsDamagable
    {
        get { return isDamagable; }
        set { isDamagable = value; }
    }

    /// <summary>
    /// Resets both values to the same number. Start later copies maxHealth into currentHealth, so
    /// calling this before Start still gives full health.
    /// </summary>
    public void SetHealth(int newHealth) {
        maxHealth = newHealth;
        currentHealth = newHealth;
    }
    public void DealDamage(Damage damage)
    {
        if (IsCompletelyDamaged || !IsDamagable)
        {
            return;
        }
        
        // Raised before health changes, so handlers see the pre-hit state.
        BeforeDamage?.Invoke(this, damage);
        
        currentHealth -= damage.damage; 
        CalculateDamageImage();

        ReceivedDamage?.Invoke(this,damage);
        
        // Only the hit that takes health to zero or below gets past here. After that the guard at
        // the top rejects all damage, so the completion steps run once.
        if (!IsCompletelyDamaged)
        {
            return;
        }

        onCompletelyDamaged.Invoke();
        if(lootableHouse != null) {
            // The house's Looted event passes a ProgressLootable; secretHouseLoot drops it and
            // raises BuildingLooted.
            lootableHouse.Looted += secretHouseLoot;
        }
        if (lootShine != null) {
            lootShine.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Setup();
    }

    private void Setup()
    {
        if (door == null)
        {
            // The search runs over the parent's children, so the door is expected to be a sibling
            // of this object, not its child.
            var lootableDoor = transform.parent.GetComponentInChildren<LootableHouseDoorTarget>();
            if (lootableDoor == null)
            {
                door = transform.parent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.gameObject.name.Contains("door"));
            }
            else
            {
                door = lootableDoor.transform;
            }

        }
        
        if (door != null)
        {
            // Adding the marker lets LootableHouse.SetupHouse find this same door through
            // GetComponentInChildren.
            if (door.GetComponent<LootableHouseDoorTarget>() == null)
            {
                door.gameObject.AddComponent<LootableHouseDoorTarget>();
            }
            if (lootableHouse != null)
            {
                setupLootableHouse();
            }
        }

        currentHealth = maxHealth;
        
        CalculateDamageImage();
    }

    private void setupLootableHouse()
    {
        // SetupHouse sizes its collider from transform.parent's RectTransform, so the lootable
        // house must share this object's parent first.
        lootableHouse.transform.parent = transform.parent;
        var lootable = lootableHouse.GetComponent<LootableHouse>();
        // Turned off before setup so SetupHouse does not assign the door feedback to this house.
        lootable.UseHouseFeedback = false;
        var lootableObj = lootableHouse.gameObject;
        // Setup runs while the object is active, and the object is then left inactive.
        lootableObj.SetActive(true);
        lootable.SetupHouse();
        lootableObj.SetActive(false);
    }

    private void CalculateDamageImage()
    {
        if (damageImages.Length == 0)
        {
            return;
        }
        
        // The sprite index grows with damage taken. With 4 images at half health, floor(3 * 0.5) =
        // 1. At full health the index is 0. At zero or negative life, Max clamps the fraction to 0
        // and the index is 3, the last image.
        var imageIndex = Mathf.FloorToInt((damageImages.Length -1)  * (1 - Mathf.Max(0, RemainingLifePercentage)));

        houseRenderer.sprite = damageImages[imageIndex];
    }

    /// <summary>
    /// The looted object passed in is not used.
    /// </summary>
    private void secretHouseLoot(ProgressLootable obj) {
        BuildingLooted?.Invoke();
    }
}
