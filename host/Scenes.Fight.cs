// A small arena in the "Game" scene: a kind of zombie, its prefab, and a survivor to fight it.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Sets up the arena in the loaded "Game" scene: the path executer, the pool, the kill observer, plain difficulty
        /// multipliers, and a common kind of zombie with one level-0 prefab (back to the pool when the day is won). Returns the zombie prefab. The "Game" scene holds
        /// them already (with its day's zombies): then its walker prefab is returned.</summary>
        public static StupidEnemy Fight()
        {
            var existing = Object.FindObjectOfType<AvailableZombieManager>();
            if (existing != null)
                return ((TieredAvailableZombies[])typeof(AvailableZombieManager).GetField("tiers",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(existing))[0]
                    .AvailableZombies[0].ZombieType.LeveledPrefabs[0];
            Physics2D.gravity = Vector2.zero;
            Make("AIPathDDExecuter", null, typeof(AIPathDDExecuter));
            Make("DDPoolFactory", null, typeof(DDPoolFactory));
            Make("KillObserver", null, typeof(KillObserver));

            var type = ScriptableObject.CreateInstance<ZombieType>();
            Set(type, "id", "walker");
            Set(type, "rarity", Set(ScriptableObject.CreateInstance<Rarity>(), "enemyRewardPoints", 1));
            var prefab = EngineLoop.CreatePrefab("Zombie");
            prefab.AddComponent<CircleCollider2D>();
            prefab.AddComponent<Pathfinding.AIPathDD>();
            prefab.AddComponent<RemoveOnWaveWon>();
            var zombie = Set(prefab.AddComponent<StupidEnemy>(), "typeStats", type);
            Set(type, "leveledPrefabs", new[] { zombie });
            return zombie;
        }

        /// <summary>A gun's weapon information: these stats, firing plain bullets.</summary>
        public static WeaponInformation GunInformation(BaseWeaponStats stats)
        {
            var bullet = EngineLoop.CreatePrefab("Bullet");
            bullet.AddComponent<Rigidbody2D>();
            bullet.AddComponent<CircleCollider2D>().radius = 0.05f;
            bullet.AddComponent<Bullet>();
            return Set(Set(ScriptableObject.CreateInstance<WeaponInformation>(), "bulletPrefab", bullet), "baseStats", stats);
        }

        /// <summary>A survivor on the map at the position: a character of this health with its collider and path;
        /// with a gun (its attack executer, muzzle and a weapon shooting plain bullets) when damage is given.</summary>
        public static CharacterBehaviour Survivor(Vector3 position, int health, float gunDamage = 0f)
        {
            var go = Make("Survivor", null, typeof(CircleCollider2D), typeof(Pathfinding.AIPathDD));
            go.transform.position = position;
            go.SetActive(false);
            var survivor = go.AddComponent<CharacterBehaviour>();
            survivor.AssignCharacter(new Character(new CharacterStats(health, 0, 0, 0, 0), Skinned()));
            if (gunDamage > 0f)
            {
                var muzzle = Make("Muzzle", go.transform, typeof(ParticleSystem));
                Set(go.AddComponent<AttackExecuter>(), "muzzleFlash", muzzle.GetComponent<ParticleSystem>());
                var info = GunInformation(new BaseWeaponStats { _damage = gunDamage, _range = 10f, _attacksPerSeconds = 1f,
                    _ammoInClip = 10f, _reloadDuration = 1f, _bulletSpeed = 20f, _precision = 100f, _damageType = DamageType.Kinetic });
                var weapon = new WeaponInstance { WeaponType = Set(ScriptableObject.CreateInstance<WeaponTypeSpecification>(), "weaponType", info) };
                weapon.Equip(survivor);
            }
            go.SetActive(true);
            return survivor;
        }
    }
}
