// The "Game" scene's special enemies: the kinds of zombie that join a run as its threat grows (the jumper, the lightning
// zombie, the gas zombie, the thief) and the boss of the final wave.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The special kinds of zombie, one of which joins the run at each threat iteration from the third on: the
        /// jumper (jumps onto the team, its landing hurting everyone around; its animator's clips start the jump and end the
        /// landing), the lightning zombie (every three seconds a few quick teleports about, each leaving a burst), the gas
        /// zombie (throws a poison cloud at the nearest survivor within reach) and the thief (its hits may drop the loot a
        /// survivor carries).</summary>
        static ZombieType[] SpecialKinds()
        {
            var sound = Sound("special");
            var jumper = Kind<StupidEnemy>("jumper", 3, 60f, 5f);
            var body = jumper.LeveledPrefabs[0].gameObject;
            var animator = body.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState("Jump", 1, Clip("Jump", "StartJump"))
                .AddState("ChargeJump", 1, Clip("ChargeJump", "StartJump"))
                .AddState("QuickJump", 1, Clip("QuickJump", "StartJump"))
                .AddState("Land", 1, Clip("Land", "OnFinishLand"));
            var jump = body.AddComponent<JumpToTarget>();
            Set(Set(Set(jump, "jumpInterval", 4f), "minBasicAttacks", 1), "maxBasicAttacks", 2);
            Set(jump, "standardAttack", new JumpToTarget.JumpAttackData { jumpDamage = 20, jumpDamageRadius = 1.5f, minimumRange = 2f });
            Set(jump, "chargeAttack", new JumpToTarget.JumpAttackData { jumpDamage = 30, jumpDamageRadius = 2.5f, minimumRange = 3f, knockback = true });
            Set(jump, "volleyAttack", new JumpToTarget.JumpAttackData { jumpDamage = 10, jumpDamageRadius = 1.5f });
            Set(Set(Set(jump, "volleyAmount", 3), "volleyJumpHeight", 1f), "volleyJumpTime", 0.5f);
            Set(jump, "smallIndicator", EngineLoop.CreatePrefab("SmallIndicator").AddComponent<SpriteRenderer>());
            Set(jump, "largeIndicator", EngineLoop.CreatePrefab("LargeIndicator").AddComponent<SpriteRenderer>());
            Set(Set(jump, "jumpImpact", EngineLoop.CreatePrefab("JumpImpact")), "impactSound", sound);
            Set(jump, "jumpDamageTargets", (LayerMask)(1 << SurvivorLayer));
            Set(Set(jump, "jumpTransform", Make("Body", body.transform).transform), "feetPivot", Make("Feet", body.transform).transform);

            var lightning = Kind<StupidEnemy>("lightning", 3, 40f, 5f);
            body = lightning.LeveledPrefabs[0].gameObject;
            var burst = EngineLoop.CreatePrefab("ElectroBurst");
            Set(burst.AddComponent<DestroyAfterDuration>(), "duration", 0.5f);
            var teleport = body.AddComponent<LightningZombieTeleport>();
            Set(Set(Set(teleport, "numberOfJumps", 2), "range", 2f), "teleportFrequency", 3f);
            Set(Set(teleport, "trail", Make("Trail", body.transform, typeof(TrailRenderer)).GetComponent<TrailRenderer>()), "jumpSound", sound);
            Set(teleport, "electroBurstPrefab", burst);

            var gas = Kind<StupidEnemy>("gas", 3, 40f, 5f);
            var cloud = EngineLoop.CreatePrefab("GasCloud");
            Set(cloud.AddComponent<DestroyAfterDuration>(), "duration", -1f); // as long as the thrower says
            var poison = cloud.AddComponent<ApplyPoisonWhileActive>();
            Set(Set(Set(poison, "effectLayerMask", (LayerMask)(1 << SurvivorLayer)), "effectInterval", 0.5f), "effectRadius", 1.5f);
            var thrower = gas.LeveledPrefabs[0].gameObject.AddComponent<ZombieGasSpawner>();
            Set(Set(Set(thrower, "gasCloudPrefab", poison), "damagePerSecond", 10f), "gasDuration", 3f);
            Set(Set(Set(thrower, "projectilePrefab", EngineLoop.CreatePrefab("GasProjectile")), "range", 5f), "spawnFrequency", 4f);

            var thief = Kind<StupidEnemy>("thief", 3, 30f, 3f, speed: 3f);
            Set(Set(thief.LeveledPrefabs[0].gameObject.AddComponent<StealOnDamage>(), "chanceToSteal", 50f), "stealAttemps", 1);
            return new[] { jumper, lightning, gas, thief };
        }

        /// <summary>The final wave's boss: a kind of zombie of its own (as strong as a few walkers: a team of two brings it down)
        /// whose prefab is the boss class.</summary>
        static StupidEnemy Boss() => Kind<ZombieBoss>("boss", 10, 300f, 10f).LeveledPrefabs[0];
    }
}
