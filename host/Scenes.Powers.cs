// The special powers (J20, J32): the session's power definitions and, in the "Game" scene, each power's usable on the
// map with its effect joined (the game's own effect classes do the work): the airstrike (upgraded, a bomb more), the group
// heal, the mega heal, the drone swarm (the upgraded drones: a drone more, and a drone deployed at the truck each day), the
// freeze bomb, the map freeze, the time stop, the nuke, the orbital laser, the mine, the airdrop (upgraded, a pile more),
// the inferno and the ultimate airstrikes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The powers with an effect on the map (the dice draws among them), each with its usable (AddPowerUsable).</summary>
        public static readonly string[] MapPowerIds = { "airstrike", "heal", "mega_heal", "drones", "freeze_bomb", "map_freeze",
            "time_stop", "nuke", "orbital_laser", "mine", "airdrop", "inferno_airstrike", "ultimate_airstrike" };

        static readonly Dictionary<string, SpecialPowerDefinition> sessionPowers = new Dictionary<string, SpecialPowerDefinition>();

        /// <summary>The special power of this id, with its upgraded form (id_plus): made once a session, as the game's assets
        /// are loaded once, so the specializations, the daily mode, the shop and the base hold the same ones.</summary>
        public static SpecialPowerDefinition Power(string id)
        {
            if (!sessionPowers.TryGetValue(id, out var power))
                sessionPowers[id] = power = Set(PowerDefinition(id), "upgrade", PowerDefinition(id + "_plus"));
            return power;
        }

        /// <summary>A new session of the program: its powers are made anew.</summary>
        static void ForgetPowers() => sessionPowers.Clear();

        static SpecialPowerDefinition PowerDefinition(string id)
        {
            var power = Set(Set(ScriptableObject.CreateInstance<SpecialPowerDefinition>(), "id", id), "_name", "powers/" + id);
            return Set(Set(power, "description", "powers/" + id + "_description"), "flavourText", "");
        }

        /// <summary>Adds the power's usable on the map under the usable manager, used for its slot's energy, and its effect
        /// under the scene's Powers object: a usable of 10 energy that acts at the right click's place once selected
        /// (ClickerUsable), or at once when selected (AutoUsable); the mega heal and the time stop last while their slot's
        /// 10 energy runs down by 1 a second (TickingAutoUsable).</summary>
        static void AddPowerUsable(SpecialPowerDefinition power)
        {
            var effects = (GameObject.Find("Powers") ?? Make("Powers", null)).transform;
            effects.gameObject.SetActive(false); // its effects wake once set
            T Effect<T>() where T : Component => Make(power.Id, effects).AddComponent<T>();
            var launcher = Object.FindObjectOfType<AirstrikeLauncher>();
            switch (power.Id)
            {
                case "airstrike": // the basic airstrike's, from a launcher of its own: the upgraded one drops a bomb more
                    var slotLauncher = Object.Instantiate(launcher, effects);
                    EquipEffect(slotLauncher.gameObject, power.Upgrade, Call(slotLauncher, "IncreaseBombCount", 1), Call(slotLauncher, "DecreaseBombCount", 1));
                    Clicker(power, slotLauncher.LaunchAirStrike);
                    break;
                case "heal": // an area healing the survivors in it by 50 a second, for 10 seconds
                    var heal = EngineLoop.CreatePrefab("GroupHeal");
                    Set(Set(Set(heal.AddComponent<ApplyHealInArea>(), "effectLayerMask", (LayerMask)(1 << SurvivorLayer)), "effectInterval", 0.5f), "effectRadius", 3f);
                    Set(heal.AddComponent<DestroyAfterDuration>(), "duration", 10f);
                    Clicker(power, Spawner(Effect<AtPositionSpawner>(), heal).SpawnAtPosition);
                    break;
                case "mega_heal": // the whole team healed by 5 a second
                    var megaHeal = Effect<MegaHealer>();
                    Set(Set(megaHeal, "healAmountPerSecond", 5), "healSound", Sound("mega_heal"));
                    Set(megaHeal, "megaHeal", Make("MegaHeal", megaHeal.transform));
                    megaHeal.transform.GetChild(0).gameObject.SetActive(false);
                    Ticking(power, _ => megaHeal.Heal(), megaHeal.Stop);
                    break;
                case "drones": // two drones shooting at the zombies near the leader for 20 seconds (upgraded, three)
                    var drone = Drone();
                    var swarm = Set(Set(Effect<DroneSwarm>(), "basicDrones", new[] { drone, drone }), "upgradeDrones", new[] { drone });
                    Auto(power, _ => swarm.SpawnDrones());
                    var deployer = Set(Effect<DroneDeployer>(), "dronePrefab", drone);
                    var on = new UnityEvent();
                    on.AddListener(() => deployer.IsActive = swarm.UseUpgrade = true);
                    var off = new UnityEvent();
                    off.AddListener(() => deployer.IsActive = swarm.UseUpgrade = false);
                    EquipEffect(deployer.gameObject, power.Upgrade, on, off);
                    break;
                case "freeze_bomb": // a plane's bomb freezing the zombies around it for 8 seconds
                    var bomb = EngineLoop.CreatePrefab("FreezeBomb");
                    Set(Set(bomb.AddComponent<FreezeBomb>(), "layermask", (LayerMask)1), "duration", 8f);
                    Set(bomb.GetComponent<FreezeBomb>(), "freezeEffect", FreezeEffect());
                    Clicker(power, Launcher("FreezeBombLauncher", bomb).LaunchAirStrike);
                    break;
                case "map_freeze": // a cold cloud growing over the map, freezing the zombies it reaches for 10 seconds
                    var cloud = EngineLoop.CreatePrefab("MapFreeze");
                    cloud.AddComponent<SpriteRenderer>();
                    cloud.AddComponent<CircleCollider2D>().isTrigger = true;
                    cloud.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    Set(Set(cloud.AddComponent<MapFreeze>(), "freezeDuration", 10f), "freezeEffect", FreezeEffect());
                    Auto(power, Set(Effect<SingleUsablePrefabSpawner>(), "prefabToSpawn", cloud).SpawnPrefab);
                    break;
                case "time_stop": // the zombies slowed to a quarter while it lasts
                    var timeStop = Set(Effect<TimeStop>(), "transition", 0.5f);
                    Ticking(power, _ => timeStop.StartStopTimeEffect(), timeStop.StopEffect);
                    break;
                case "nuke": // after its warning, 400 damage to every zombie, the camera's large shake
                    var large = ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>();
                    large.name = "LargeExplosion";
                    Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>().ShakePresets.Add(large);
                    var nuke = EngineLoop.CreatePrefab("Nuke");
                    Set(Set(Set(nuke.AddComponent<Nuke>(), "nukeAnimator", nuke.AddComponent<Animator>()), "warningSound", Sound("nuke_warning")), "ExplosionSound", Sound("nuke"));
                    Auto(power, Set(Effect<SingleUsablePrefabSpawner>(), "prefabToSpawn", nuke).SpawnPrefab);
                    break;
                case "orbital_laser": // a beam moving from zombie to zombie for 10 seconds, 50 damage a second
                    var laser = EngineLoop.CreatePrefab("OrbitalLaser");
                    Set(Set(Set(laser.AddComponent<ApplyDamageWhileActive>(), "effectLayerMask", (LayerMask)1), "effectInterval", 0.5f), "effectRadius", 1f);
                    Set(Set(Set(laser.AddComponent<OrbitalLaser>(), "enemySearchLayer", (LayerMask)1), "duration", 10f), "movementSpeed", 3f);
                    Clicker(power, Spawner(Effect<AtPositionSpawner>(), laser).SpawnAtPosition);
                    break;
                case "mine": // a mine exploding (100 damage) under the first zombie to step on it
                    var mine = EngineLoop.CreatePrefab("Mine");
                    mine.AddComponent<CircleCollider2D>().isTrigger = true;
                    mine.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    Set(Set(mine.AddComponent<Mine>(), "damage", 100), "layermask", (LayerMask)1);
                    Clicker(power, Spawner(Effect<AtPositionSpawner>(), mine).SpawnAtPosition);
                    break;
                case "airdrop": // a plane dropping three piles of parts around the middle of the view (upgraded, four)
                    var dropper = Effect<Airdropper>();
                    var plane = Make("Plane", dropper.transform, typeof(PlaneMover));
                    plane.SetActive(false);
                    Set(Set(dropper, "planeMover", plane.GetComponent<PlaneMover>()), "dropPrefab", MapLootParts.gameObject);
                    Set(Set(dropper, "radius", 3f), "amount", 2);
                    EquipEffect(dropper.gameObject, power.Upgrade, Call(dropper, "IncreaseAmount", 1), Call(dropper, "DecreaseAmount", 1));
                    Clicker(power, dropper.SpawnDrops);
                    break;
                case "inferno_airstrike": // three rounds of airstrikes around each survivor, two seconds apart
                    var inferno = Set(Set(Effect<InfernoAirstrike>(), "launcher", launcher), "cycles", 3);
                    Set(inferno, "cycleDuration", 2f);
                    Auto(power, _ => inferno.Launch());
                    break;
                case "ultimate_airstrike": // two rounds of airstrikes on three zombies each
                    var ultimate = Set(Set(Effect<UltimateAirstrike>(), "launcher", launcher), "cycles", 2);
                    Set(Set(ultimate, "cycleDuration", 2f), "numberOfEnemiesPerCycle", 3);
                    Auto(power, _ => ultimate.LaunchUltimateAirstrike());
                    break;
            }
            effects.gameObject.SetActive(true);
        }

        /// <summary>A usable of the power under the usable manager, 10 of its energy a use, its event calling the effect.</summary>
        static T PowerUsable<T>(SpecialPowerDefinition power, string eventField, UnityAction<Vector3> effect, int cost = 10) where T : Usable
        {
            var usableObject = Make(power.Id, Object.FindObjectOfType<UsableManager>().transform);
            usableObject.SetActive(false);
            var usable = Set(Set(usableObject.AddComponent<T>(), "requiredAmountOfTokens", cost), "tokenTypeProvider", power);
            usable.Meta = new UsableMeta { id = power.Id, name = "" }; // named after its power
            var onUse = new Vector3UnityEvent();
            onUse.AddListener(effect);
            Set(usable, eventField, onUse);
            usableObject.SetActive(true);
            return usable;
        }

        static void Clicker(SpecialPowerDefinition power, UnityAction<Vector3> effect) => PowerUsable<ClickerUsable>(power, "eventOnMousePosition", effect);

        static void Auto(SpecialPowerDefinition power, UnityAction<Vector3> effect) => PowerUsable<AutoUsable>(power, "eventOnActivate", effect);

        static void Ticking(SpecialPowerDefinition power, UnityAction<Vector3> start, UnityAction stop)
        {
            var usable = PowerUsable<TickingAutoUsable>(power, "eventOnActivate", start, cost: 0);
            Set(Set(Set(usable, "_maxCapacityOfAssignedPowerSlot", 10), "perTickCost", 1), "tickInterval", 1f);
            var onStop = new UnityEvent();
            onStop.AddListener(stop);
            Set(usable, "stopEvent", onStop);
        }

        /// <summary>The spawner putting the prefab at the place given.</summary>
        static AtPositionSpawner Spawner(AtPositionSpawner spawner, GameObject prefab) =>
            Set(Set(spawner, "prefab", prefab), "postProcessInstance", new GOUnityEvent());

        /// <summary>The ice shown on a frozen zombie.</summary>
        static GameObject FreezeEffect()
        {
            var ice = EngineLoop.CreatePrefab("FreezeEffect");
            ice.AddComponent<FreezeEffect>();
            return ice;
        }

        /// <summary>A drone following the leader and shooting (10 damage, twice a second) at the zombies within 5 units.</summary>
        static GameObject Drone()
        {
            var drone = EngineLoop.CreatePrefab("Drone");
            drone.AddComponent<SpriteRenderer>();
            drone.AddComponent<EntityBuffs>();
            Set(Set(drone.AddComponent<DroneMovement>(), "movementSpeed", 3f), "leaderLeashRange", 2f);
            var autoDrone = Set(Set(drone.AddComponent<AutoDrone>(), "attackInvervall", 0.5f), "attackRange", 5f);
            Set(Set(Set(autoDrone, "bulletPrefab", BulletPrefab()), "bulletspeed", 10f), "damageAmount", 10);
            Set(Set(autoDrone, "enemySearchLayer", (LayerMask)1), "audioSource", drone.AddComponent<AudioSource>());
            return drone;
        }

        /// <summary>An airstrike launcher of this name (its plane flies over the target) dropping one bomb of this prefab,
        /// of 150 damage within 2 units, half a second after the launch.</summary>
        static AirstrikeLauncher Launcher(string name, GameObject bomb)
        {
            var launcher = Make(name, null).AddComponent<AirstrikeLauncher>();
            var plane = Make("Plane", launcher.transform, typeof(PlaneMover));
            plane.SetActive(false);
            Set(launcher, "plane", plane.GetComponent<PlaneMover>());
            var strike = EngineLoop.CreatePrefab(bomb.name + "Strike").AddComponent<Airstrike>();
            Set(Set(Set(strike, "bombPrefab", bomb), "damage", 150), "numberOfBombs", 1);
            Set(Set(strike, "explosionRadius", 2f), "timeBetweenBombs", 0.5f);
            launcher.AirstrikePrefab = strike.gameObject;
            return launcher;
        }
    }
}
