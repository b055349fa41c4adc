// The "Game" scene's pieces that units fight through (the path executer, the pool, the kill observer) and the guns of the
// survivors.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the team's survivors and that of the bullets; the map's other units and targets stand on
        /// the Default layer.</summary>
        const int SurvivorLayer = 9, BulletLayer = 10;

        /// <summary>Adds the pieces units fight through: the path executer that moves them, the pool their instances and
        /// bullets come from, and the kill observer; bullets fly past each other and past the team (the project's layer
        /// collisions).</summary>
        static void AddFightPieces()
        {
            Physics2D.IgnoreLayerCollision(BulletLayer, BulletLayer);
            Physics2D.IgnoreLayerCollision(BulletLayer, SurvivorLayer);
            Make("AIPathDDExecuter", null, typeof(AIPathDDExecuter));
            Make("DDPoolFactory", null, typeof(DDPoolFactory));
            Make("KillObserver", null, typeof(KillObserver));
        }

        /// <summary>A gun's weapon information: these stats, firing plain bullets that leave a trail.</summary>
        static WeaponInformation GunInformation(BaseWeaponStats stats) =>
            Set(Set(ScriptableObject.CreateInstance<WeaponInformation>(), "bulletPrefab", BulletPrefab()), "baseStats", stats);

        /// <summary>A plain bullet that leaves a trail.</summary>
        static GameObject BulletPrefab()
        {
            var bullet = EngineLoop.CreatePrefab("Bullet");
            bullet.layer = BulletLayer; // out of the sight checks
            bullet.AddComponent<Rigidbody2D>();
            bullet.AddComponent<CircleCollider2D>().radius = 0.05f;
            var trail = EngineLoop.CreatePrefab("Trail");
            trail.AddComponent<TrailRenderer>();
            Set(bullet.AddComponent<Bullet>(), "trailPrefab", trail.transform);
            return bullet;
        }
    }
}
