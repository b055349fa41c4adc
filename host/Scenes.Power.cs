// The "Game" scene's powers: the usable manager and the world mouse clicker, the basic powers' category with an
// airstrike (its energy, refill and toggle row), a special power slot holding a heal; the day's objective system.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the camera (when the scene has none), the world mouse clicker, the usable manager with its toggle
        /// group, and the basic powers: an airstrike costing 10 of an energy that starts full each day and refills by 1 a
        /// second, shown as a toggle in the basic powers' row. Returns the airstrike.</summary>
        public static ClickerUsable AddBasicPowers()
        {
            if (Camera.main == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.GetComponent<Camera>().orthographicSize = 5f;
                camera.transform.position = new Vector3(0f, 0f, -10f);
            }
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            Make("UsableManager", null, typeof(UsableManager));
            var group = Make("UsablesToggleGroup", null, typeof(ToggleGroup), typeof(UsablesToggleGroup));
            group.GetComponent<ToggleGroup>().allowSwitchOff = true;

            var energy = Set(ScriptableObject.CreateInstance<EnergyType>(), "startFull", true);
            energy.name = "BasicEnergy";
            var resetter = Make("BasicEnergyResetter", null);
            resetter.SetActive(false);
            Set(resetter.AddComponent<EnergyResetter>(), "energyType", energy);
            var generator = Set(Set(resetter.AddComponent<EnergyGenerator>(), "energy", energy), "amount", 1);
            generator.Tickrate = 1f;
            resetter.SetActive(true);

            var launcher = Make("AirstrikeLauncher", null).AddComponent<AirstrikeLauncher>();
            var plane = Make("Plane", launcher.transform, typeof(PlaneMover));
            plane.SetActive(false);
            Set(launcher, "plane", plane.GetComponent<PlaneMover>());
            var bomb = EngineLoop.CreatePrefab("Bomb");
            Set(Set(bomb.AddComponent<Explodable>(), "layermask", (LayerMask)1), "defaultDamageType", DamageType.Explosive);
            var strike = EngineLoop.CreatePrefab("Airstrike").AddComponent<Airstrike>();
            Set(Set(Set(strike, "bombPrefab", bomb), "damage", 150), "numberOfBombs", 1);
            Set(Set(strike, "explosionRadius", 2f), "timeBetweenBombs", 0.5f);
            launcher.AirstrikePrefab = strike.gameObject;

            var category = Make("Basic", null);
            Set(category.AddComponent<UsableCategory>(), "id", "basic");
            var usableObject = Make("Airstrike", category.transform);
            usableObject.SetActive(false);
            var airstrike = usableObject.AddComponent<ClickerUsable>();
            Set(Set(airstrike, "requiredAmountOfTokens", 10), "tokenTypeProvider", energy);
            airstrike.Meta = new UsableMeta { id = "airstrike", name = "Airstrike" };
            var onClick = new Vector3UnityEvent();
            onClick.AddListener(launcher.LaunchAirStrike);
            Set(airstrike, "eventOnMousePosition", onClick);
            usableObject.SetActive(true);

            var row = Make("BasicPowers", null);
            row.SetActive(false);
            var toggles = row.AddComponent<UsableToggleGenerator>();
            Set(toggles, "category", category.GetComponent<UsableCategory>());
            Set(toggles, "emptyPrefab", EngineLoop.CreatePrefab("EmptyTile"));
            Set(toggles, "togglePrefab", UsableToggle());
            Set(toggles, "autoSelectToggle", false);
            row.SetActive(true);
            return airstrike;
        }

        /// <summary>A toggle of the powers' row: its background and selection images.</summary>
        static GameObject UsableToggle()
        {
            var prefab = EngineLoop.CreatePrefab("UsableToggle");
            var toggle = prefab.AddComponent<Toggle>();
            var instance = prefab.AddComponent<ToggleInstanceForUsable>();
            Set(instance, "toggle", toggle);
            Set(instance, "background", Make("Background", prefab.transform, typeof(Image)).GetComponent<Image>());
            Set(instance, "toggleBackground", Make("Selection", prefab.transform, typeof(Image)).GetComponent<Image>());
            return prefab;
        }

        /// <summary>Adds a special power slot (its energy starts full each day; one refill a day, of the whole slot) and the
        /// usable of a special power, a heal of 5 a second to the team that takes 2 energy a second from a slot of 10, and
        /// the slot manager. Returns the power; the base equips it into the slot.</summary>
        public static SpecialPowerDefinition AddPowerSlot()
        {
            var energy = Set(ScriptableObject.CreateInstance<EnergyType>(), "startFull", true);
            energy.name = "SlotEnergy";
            var slot = Make("PowerSlot1", null);
            slot.SetActive(false);
            Set(slot.AddComponent<SpecialPowerSlotProxy>(), "energyType", energy);
            Set(slot.AddComponent<EnergyResetter>(), "energyType", energy);
            var refiller = Set(slot.AddComponent<EnergyRefiller>(), "RefreshesPerDay", 1);
            refiller.RefillAmountInPercent = 1f;
            slot.SetActive(true);

            var power = Set(Set(ScriptableObject.CreateInstance<SpecialPowerDefinition>(), "id", "megaheal"), "_name", "Mega Heal");
            var healer = Make("MegaHealer", null).AddComponent<MegaHealer>();
            healer.HealAmountPerSecond = 5;
            Set(healer, "healSound", Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new AudioClip[] { null }));
            var effect = Make("MegaHealEffect", healer.transform);
            effect.SetActive(false);
            Set(healer, "megaHeal", effect);

            var usableObject = Make("MegaHeal", Object.FindObjectOfType<UsableManager>().transform);
            usableObject.SetActive(false);
            var heal = usableObject.AddComponent<TickingAutoUsable>();
            Set(heal, "tokenTypeProvider", power);
            Set(Set(heal, "_maxCapacityOfAssignedPowerSlot", 10), "perTickCost", 2);
            heal.TickInterval = 1f;
            heal.Meta = new UsableMeta { id = "megaheal", name = "Mega Heal" };
            var onActivate = new Vector3UnityEvent();
            onActivate.AddListener(_ => healer.Heal());
            Set(heal, "eventOnActivate", onActivate);
            var onStop = new UnityEngine.Events.UnityEvent();
            onStop.AddListener(healer.Stop);
            Set(heal, "stopEvent", onStop);
            usableObject.SetActive(true);

            Make("SpecialPowerSlotManager", null, typeof(SpecialPowerSlotManager));
            return power;
        }

        /// <summary>Adds the day's objective system and the truck's start point on the map, and makes the objective "kill
        /// zombies of this type" of this scope; the map's markers add to its target. Returns the objective.</summary>
        public static KillObjectiveDefinition AddDayObjectives(GameObjectiveScope scope, ZombieType zombieType)
        {
            Make("MissionBasedObjectiveSysten", null, typeof(MissionBasedObjectiveSysten));
            Make("GameObjectiveScopeEnforcer", null, typeof(GameObjectiveScopeEnforcer));
            Object.FindObjectOfType<SurvivorTruck>().truckMapStartPoint = Make("TruckMapStart", null).transform;
            var objective = Set(ScriptableObject.CreateInstance<KillObjectiveDefinition>(), "_id", "kill_walkers");
            Set(objective, "formattedDescriptionKey", "objectives/kill");
            Set(objective, "enemyType", new[] { zombieType });
            Set(objective, "scope", scope);
            return objective;
        }

        /// <summary>A marker of a placed map piece that adds one to the objective's target.</summary>
        public static DynamicObjectiveMarker AddObjectiveMarker(AbstractObjectiveDefinition objective, Vector3 position)
        {
            var marker = Make("ObjectiveMarker", null);
            marker.SetActive(false);
            marker.transform.position = position;
            var component = Set(marker.AddComponent<DynamicObjectiveMarker>(), "targetObjective", objective);
            marker.SetActive(true);
            return component;
        }
    }
}
