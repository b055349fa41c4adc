/*
 * Acts as a bullet that, on its first trigger contact, spawns a pooled anti-matter field at the
 * struck object and then destroys itself. ShootBullet must run first to set direction, speed,
 * damage and range; after that, Update checks the travelled distance and FixedUpdate moves the
 * bullet.
 */
using UnityEngine;

public class AntiMatterBullet : AbstractBullet, IShootable, IDamageTypable
{
	public Damage Damage => damage;
	public DamageType DamageType => damage.damageType;
	[SerializeField]
	private GameObject prefab;

    public void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange)
    {
        // Ignore
        Collider2D col = GetComponent<Collider2D>();
        foreach (Collider2D item in ignoreColliders)
        {
            if (item != null)
                Physics2D.IgnoreCollision(col, item);
        }

        // Save All values
        direction = dir;
        travelSpeed = tspeed;
        damage = dam;
        isShot = true;
        maxDistanceToTravel = maxRange;
    }

    private void Update()
    {
        checkDistanceTraveled();
    }

    void FixedUpdate()
	{
		moveBullet();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
		// The pooled instance is placed at the struck collider's transform, and its AntiMatter
		// child then receives the bullet's dealer and damage.
		GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefab.transform, t =>
		{
			t.SetPositionAndRotation(collision.transform.position, Quaternion.identity);
		}, true)
		.GetComponentInChildren<AntiMatter>()
		.Setup(damage.dealer, damage.damage);
		destroy();
	}
}
