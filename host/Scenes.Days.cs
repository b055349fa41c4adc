// The "Game" scene's pieces for the base between days: the day's event missions (of the tier the found map pieces give),
// offered the day after a map piece has been found, the night missions with their panels, and the feeding at the base.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.Games.CrateSystem;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Gives the game's mission manager its event missions. The first tier (one map piece found): a rest day that
        /// heals the team and raises each survivor's maximum health by <paramref name="maxHpBuff"/>, and a training day that
        /// raises every ranked survivor by <paramref name="levels"/> levels (with the level-up feedback it shows); the second
        /// (two or three): a repair day for the weapons and an upgrade day for the base items; the third (all four): a weapon
        /// upgrade day and a day that trains the lowest-ranked survivor to the top.</summary>
        public static void AddEventMissions(int maxHpBuff, int levels, Inventory weapons)
        {
            var rest = ScriptableObject.CreateInstance<RestMissionGenerator>();
            Set(rest, "locaName", "Missions/Rest");
            Set(rest, "locaDescription", "Missions/RestDescription");
            Set(rest, "maxHpBuff", maxHpBuff);
            var training = ScriptableObject.CreateInstance<AllLevelUpMissionGenerator>();
            Set(training, "locaName", "Missions/Training");
            Set(training, "locaDescription", "Missions/TrainingDescription");
            Set(training, "level", levels);
            var repair = Set(ScriptableObject.CreateInstance<RepairMissionGenerator>(), "weaponInventory", weapons);
            var upgrade = Set(ScriptableObject.CreateInstance<UpgraderEventGenerator>(), "inventory", Get<Inventory>(Object.FindObjectOfType<MerchantShop>(), "itemsInventory"));
            Set(Set(upgrade, "locaName", "Missions/Upgrade"), "locaDescription", "Missions/UpgradeDescription");
            var weaponUpgrade = Set(Set(ScriptableObject.CreateInstance<WeaponUpgraderEventGenerator>(), "inventory", weapons), "possibleMods", WeaponMods.OfType<WeaponStatsModifierFactory>().ToArray());
            Set(Set(weaponUpgrade, "locaName", "Missions/WeaponUpgrade"), "locaDescription", "Missions/WeaponUpgradeDescription");
            var generators = new GenericEventMissionGenerator[] { rest, training, repair, upgrade, weaponUpgrade, ScriptableObject.CreateInstance<LevelUpEventMissionGenerator>() };
            var ids = new[] { "rest", "training", "repair", "upgrade", "weapon_upgrade", "top_training" };
            for (int i = 0; i < generators.Length; i++)
            {
                Set(generators[i], "missionId", ids[i]);
                Set(generators[i], "chanceForMission", 1f);
                Set(generators[i], "tier", 1 + i / 2);
            }
            Set(RAGameManager.FindInstance().MissionManager, "eventMissionGenerators", generators);

            if (UnityEngine.Object.FindObjectOfType<LevelUpWorldSpaceFeedback>() != null) return;
            var prefab = EngineLoop.CreatePrefab("LevelUp");
            prefab.AddComponent<CanvasGroup>();
            var feedback = Make("LevelUpFeedback", null);
            feedback.SetActive(false);
            Set(feedback.AddComponent<LevelUpWorldSpaceFeedback>(), "prefabToSpawn", prefab.AddComponent<AddPointsWorldspaceEffectInstance>());
            feedback.SetActive(true);
        }

        /// <summary>Adds the night missions under the canvas: one mission ("scouting": of the stars given, two days away, half a
        /// level's XP, a bundle of 50 parts and a loot crate), its sender, and the panels with their buttons ("Night Missions" opens the
        /// choice, once a day has been won; "Next" the preparation, "Send" sends the chosen survivors, "Collect" closes the report and pays out).
        /// The reward overlay comes from the meta panels.</summary>
        public static NightMissionSender AddNightMissions(Transform canvas, int stars = 1)
        {
            AddMetaPanels(canvas);
            var parts = ScriptableObject.CreateInstance<PartsRewardType>();
            Set(parts, "rewardName", "Part");
            Set(parts, "rewardNamePlural", "Parts");
            var crate = Set(Set(Set(ScriptableObject.CreateInstance<CrateRewardType>(), "crateManager", LootCrates), "rewardName", "Crate"), "rewardNamePlural", "Crates");
            var bundle = Set(ScriptableObject.CreateInstance<RewardBundleDefinition>(), "forceAll", true);
            bundle.NumOfRewards = 1;
            Set(bundle, "_weightedRewards", new[] {
                new RewardBundleDefinition.WeightedRewardDefinition { RewardDefinition = new RewardDefinition { RewardType = parts, Arguments = new RewardArguments { Amount = 50 } } },
                new RewardBundleDefinition.WeightedRewardDefinition { RewardDefinition = new RewardDefinition { RewardType = crate,
                    Arguments = new RewardArguments { Amount = 1, ObjectArg = Get<LootCrateProgression>(LootCrates, "crateProgression").AvailableCrateTypes(1)[0] } } } });
            var mission = ScriptableObject.CreateInstance<NightMission>();
            Set(mission, "missionName", "night_missions/scouting");
            Set(mission, "maxWave", 99);
            Set(mission, "starDifficulty", stars);
            Set(mission, "weight", 1);
            Set(mission, "percentageXP", 0.5f);
            Set(mission, "permanentModifiers", new System.Collections.Generic.List<AbstractNightMissionModifier> { ScriptableObject.CreateInstance<MissionDurationModifier>() });
            Set(mission, "possibleRewardCombinations", new[] { new LootCrateType.WeightedRewardBundleDefinition { BundleDefinition = bundle, Weight = 1 } });

            var root = Make("NightMissions", canvas);
            root.SetActive(false);
            var sender = root.AddComponent<NightMissionSender>();
            Set(sender, "numberOfMissions", 1);
            Set(sender, "possibleMissions", new[] { mission });
            var gui = root.AddComponent<NightMissionGUI>();
            var selection = Make("Selection", root.transform, typeof(Animator), typeof(ToggleGroup));
            var list = Make("Missions", Make("Scroll", selection.transform, typeof(ScrollRect)).transform);
            var next = Make("Next", selection.transform, typeof(Button));
            var preparation = Make("Preparation", root.transform, typeof(Animator));
            var notification = Make("Notification", root.transform, typeof(Animator));
            Set(gui, "missionSelection", selection.GetComponent<Animator>());
            Set(gui, "toggleGroup", selection.GetComponent<ToggleGroup>());
            Set(gui, "missionSelectionScrollRect", list.transform.parent.GetComponent<ScrollRect>());
            Set(gui, "nightMissionsButtonTarget", list.transform);
            Set(gui, "missionSelectionNextButton", next.GetComponent<Button>());
            Set(gui, "missionPreperation", preparation.GetComponent<Animator>());
            Set(gui, "availableCharactersTarget", Make("Available", preparation.transform).transform);
            Set(gui, "selectedCharactersTarget", Make("Selected", preparation.transform).transform);
            Set(gui, "selectedMissionTarget", Make("Mission", preparation.transform).transform);
            Set(gui, "probabilityText", Make("Probability", preparation.transform, typeof(Text)).GetComponent<Text>());
            var send = Make("Send", preparation.transform, typeof(Button));
            Set(gui, "missionNotification", notification.GetComponent<Animator>());
            Set(gui, "missionNotificationPanelContainer", Make("Mission", notification.transform).transform);
            Set(gui, "missionNotificationStatus", Make("Status", notification.transform, typeof(Text)).GetComponent<Text>());
            var collect = Make("Collect", notification.transform, typeof(Button));
            Set(gui, "nightMissionButtonPrefab", NightMissionButtonPrefab());
            Set(gui, "characterButtonPrefab", CharacterButtonPrefab());
            var open = Make("Night Missions", root.transform, typeof(Button));
            Set(Set(open.AddComponent<ShowElementInCertainWaves>(), "minWaveVisible", 2), "maxWaveVisible", int.MaxValue); // from the first won day on
            root.SetActive(true);

            open.GetComponent<Button>().onClick.AddListener(gui.showNightMissionSelection);
            next.GetComponent<Button>().onClick.AddListener(gui.HideNightMissionSelection);
            next.GetComponent<Button>().onClick.AddListener(gui.showNightMissionPrep);
            send.GetComponent<Button>().onClick.AddListener(() => sender.SendToMission());
            send.GetComponent<Button>().onClick.AddListener(gui.HideNightMissionPrep);
            collect.GetComponent<Button>().onClick.AddListener(gui.HideNotification);
            collect.GetComponent<Button>().onClick.AddListener(sender.FinalizeMission);
            return sender;
        }

        /// <summary>A night mission's card: icon, name, three modifier icons, ten stars and its toggle.</summary>
        static GameObject NightMissionButtonPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("NightMissionButton");
            var button = prefab.AddComponent<NightMissionButton>();
            Set(button, "icon", Make("Icon", prefab.transform, typeof(Image)).GetComponent<Image>());
            Set(button, "nameText", Make("Name", prefab.transform, typeof(Text)).GetComponent<Text>());
            var modifiers = new Image[3];
            for (int i = 0; i < modifiers.Length; i++) modifiers[i] = Make("Modifier", prefab.transform, typeof(Image)).GetComponent<Image>();
            var stars = new Image[10];
            for (int i = 0; i < stars.Length; i++) stars[i] = Make("Star", prefab.transform, typeof(Image)).GetComponent<Image>();
            Set(button, "modifierIconFields", modifiers);
            Set(button, "starIconFields", stars);
            Make("Toggle", prefab.transform, typeof(Toggle));
            return prefab;
        }

        /// <summary>A survivor's button in the preparation panel: portrait, level and the button.</summary>
        static GameObject CharacterButtonPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("CharacterSelectionButton");
            var button = prefab.AddComponent<CharacterSelectionButton>();
            Set(button, "characterRep", Make("Portrait", prefab.transform, typeof(Image)).GetComponent<Image>());
            Set(button, "characterLevel", Make("Level", prefab.transform, typeof(Text)).GetComponent<Text>());
            Make("Button", prefab.transform, typeof(Button));
            return prefab;
        }

        /// <summary>Adds (for the base, AddBase) what feeding the survivors at the base takes: the food effect saving through
        /// the game's save manager and tracking the day's survivors (skins looked up in the run persister's), the
        /// temporary-to-permanent transfer with its proxies and sounds (it finds the food effect when it wakes), and the
        /// starved feedback.</summary>
        static void AddFeeding()
        {
            var game = RAGameManager.FindInstance();
            var dayTracking = DayTracking; // the run's days' store, which the day summary shows
            var food = Make("FoodResourceEffect", null);
            food.SetActive(false);
            var effect = food.AddComponent<FoodResourceEffect>();
            Set(effect, "saveManager", Get<SaveGameManager>(game, "saveGameManager"));
            Set(effect, "dayTrackingPersistency", dayTracking);
            food.SetActive(true);

            var sound = Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new[] { AudioClip.Create("transfer", 22050, 1, 44100, false) });
            var transfer = Make("BalanceTransition", null);
            transfer.SetActive(false);
            var transition = transfer.AddComponent<GameBalanceTempToPermTransition>();
            Set(transition, "balanceOrigin", Make("BalanceOrigin", transfer.transform).transform);
            Set(transition, "proxyPartPrefab", EngineLoop.CreatePrefab("ProxyPart").transform);
            Set(transition, "proxyFoodPrefab", EngineLoop.CreatePrefab("ProxyFood").transform);
            foreach (var field in new[] { "partsSoundLoop", "partsSoundEnd", "foodTransferSound", "itemSound" }) Set(transition, field, sound);
            Set(transition, "transitionDuration", 1f);
            Set(transition, "inventories", new Inventory[0]);
            transfer.SetActive(true);

            var starvedPrefab = EngineLoop.CreatePrefab("Starved");
            starvedPrefab.AddComponent<CanvasGroup>();
            var starved = Make("StarvedFeedback", null);
            starved.SetActive(false);
            Set(starved.AddComponent<StarvedWorldSpaceFeedback>(), "prefabToSpawn", starvedPrefab.AddComponent<AddPointsWorldspaceEffectInstance>());
            starved.SetActive(true);
        }

        /// <summary>The value of a serialized field, as the scene's other objects hold the same asset.</summary>
        static T Get<T>(object target, string field) => (T)target.GetType().GetField(field,
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
