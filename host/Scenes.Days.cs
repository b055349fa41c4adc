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
        /// heals the team and raises each survivor's maximum health by <paramref name="maxHpBuff"/>, a training day that
        /// raises every ranked survivor by <paramref name="levels"/> levels (with the level-up feedback it shows), and a chill day
        /// (100 to the run rating's "chill", 10 points a 100); the second (two or three): a repair day for the weapons, an upgrade
        /// day for the base items, a clean-up day (5 food) and a day that gives a weapon of the starting team's kinds (of level 2);
        /// the third (all four): a weapon upgrade day, a day that trains the lowest-ranked survivor to the top, and a day on which
        /// a survivor (of level 2) runs in from the left of the base, through its gate, and joins the team.</summary>
        public static void AddEventMissions(int maxHpBuff, int levels, Inventory weapons)
        {
            var rest = ScriptableObject.CreateInstance<RestMissionGenerator>();
            Set(rest, "maxHpBuff", maxHpBuff);
            var training = ScriptableObject.CreateInstance<AllLevelUpMissionGenerator>();
            Set(training, "level", levels);
            var chillRating = Set(Set(Set(ScriptableObject.CreateInstance<ChillRating>(), "ratingInterval", 100), "pointsPerInterval", 10f), "nameKey", "chill");
            var ratables = Get<RunRatableList>(Get<RunRater>(RAGameManager.FindInstance(), "runRater"), "ratableList");
            Set(ratables, "objects", ratables.Objects<ScriptableObject>().Concat(new[] { chillRating }).ToArray());
            var chill = Set(Set(ScriptableObject.CreateInstance<ChillMissionGenerator>(), "chillRating", chillRating), "chillAmount", 100);
            var repair = Set(ScriptableObject.CreateInstance<RepairMissionGenerator>(), "weaponInventory", weapons);
            var upgrade = Set(ScriptableObject.CreateInstance<UpgraderEventGenerator>(), "inventory", Get<Inventory>(Object.FindObjectOfType<MerchantShop>(), "itemsInventory"));
            var cleanUp = Set(ScriptableObject.CreateInstance<CleanUpMissionGenerator>(), "amountToGive", 5);
            var startingKinds = Get<AbstractScriptableObjectList>(Object.FindObjectOfType<InitialSurvivorSpawner>(true), "startingWeaponList");
            var giveWeapon = Set(ScriptableObject.CreateInstance<WeaponCraftingMissionGenerator>(), "possibleItems",
                new[] { new AbstractScriptableListWithAmount { possibleItemList = startingKinds, inventory = weapons, amount = 1 } });
            Set(giveWeapon, "level", 2);
            var weaponUpgrade = Set(Set(ScriptableObject.CreateInstance<WeaponUpgraderEventGenerator>(), "inventory", weapons), "possibleMods", WeaponMods.OfType<WeaponStatsModifierFactory>().ToArray());
            var findSurvivor = Set(Set(ScriptableObject.CreateInstance<FindSurvivorGenerator>(), "survivorPrefab", FoundSurvivor(startingKinds, weapons)), "survivorLevel", 2);

            var generators = new GenericEventMissionGenerator[] { rest, training, chill, repair, upgrade, cleanUp, giveWeapon,
                weaponUpgrade, ScriptableObject.CreateInstance<LevelUpEventMissionGenerator>(), findSurvivor };
            var names = new[] { "Rest", "Training", "Chill", "Repair", "Upgrade", "CleanUp", "GiveWeapon", "WeaponUpgrade", "TopTraining", "FindSurvivor" };
            var ids = new[] { "rest", "training", "chill", "repair", "upgrade", "clean_up", "give_weapon", "weapon_upgrade", "top_training", "find_survivor" };
            var tiers = new[] { 1, 1, 1, 2, 2, 2, 2, 3, 3, 3 };
            for (int i = 0; i < generators.Length; i++)
            {
                Set(generators[i], "missionId", ids[i]);
                Set(Set(generators[i], "locaName", "Missions/" + names[i]), "locaDescription", "Missions/" + names[i] + "Description");
                Set(generators[i], "chanceForMission", 1f);
                Set(generators[i], "tier", tiers[i]);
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

        /// <summary>The survivor a find-survivor day sends to the base (a new survivor of the run's skins with a weapon of the
        /// kinds, into the weapons), the place left of the base where it appears, the base's entrance it runs through, and the
        /// base's two wander points that the survivors walk between while a day sets off from the base (an event day runs).</summary>
        static GameObject FoundSurvivor(AbstractScriptableObjectList kinds, Inventory weapons)
        {
            Make("SurvivorSpawnEventLocation", null, typeof(SurvivorSpawnEventLocation)).transform.position = new Vector3(-8f, 0f, 0f);
            Make("BaseEntrance", null, typeof(BaseEntrance)).transform.position = new Vector3(-2f, 0f, 0f);
            Get<GameObject>(Object.FindObjectOfType<SurvivorManager>(), "characterPrefab").AddComponent<WanderHandler>();
            var wander = Make("BaseWanderPoints", null);
            wander.SetActive(false);
            Set(wander.AddComponent<OnlyShowDuringGuiState>(), "statesToShow", new System.Collections.Generic.List<GUIState> { GUIState.GoingToGame });
            foreach (var place in new[] { new Vector3(1f, 1f, 0f), new Vector3(1f, -1f, 0f) })
                Make("WanderPoint", wander.transform, typeof(CircleCollider2D), typeof(WanderPoint)).transform.position = place;
            wander.SetActive(true);
            var prefab = EngineLoop.CreatePrefab("FoundSurvivor");
            var spawn = prefab.AddComponent<SurvivorSpawnLoot>();
            spawn.AvailableSkins = RunPersistency().Skins;
            Set(Set(spawn, "possibleInitialWeaponProviders", new[] { kinds }), "weaponInventory", weapons);
            return prefab;
        }

        /// <summary>Adds the night missions under the canvas: one mission ("scouting": of the stars given, two days away for one
        /// survivor at most, half a level's XP, a bundle of 50 parts and a loot crate), its sender, and the panels with their buttons
        /// ("Night Missions" opens the choice, once a day has been won, its text counting the survivors chosen or away, and takes no
        /// press while they are away; "Next" the preparation, which shows the mission's modifiers; "Send", pressable once survivors
        /// are chosen and every modifier allows the start, sends them; "Collect" closes the report and pays out).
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
            var limit = Set(Set(ScriptableObject.CreateInstance<CharacterLimitModifier>(), "minCharacters", 0), "maxCharacters", 1);
            Set(mission, "permanentModifiers", new System.Collections.Generic.List<AbstractNightMissionModifier> { ScriptableObject.CreateInstance<MissionDurationModifier>(), limit });
            Set(mission, "possibleRewardCombinations", new[] { new LootCrateType.WeightedRewardBundleDefinition { BundleDefinition = bundle, Weight = 1 } });

            var root = Make("NightMissions", canvas);
            root.SetActive(false);
            var sender = root.AddComponent<NightMissionSender>();
            Set(sender, "numberOfMissions", 1);
            Set(sender, "possibleMissions", new[] { mission });
            var gui = root.AddComponent<NightMissionGUI>();
            var selection = Panel("Selection", root.transform, typeof(ToggleGroup));
            var list = Make("Missions", Make("Scroll", selection.transform, typeof(ScrollRect)).transform);
            var next = Make("Next", selection.transform, typeof(Button));
            var cancel = Make("Close", selection.transform, typeof(Button));
            var preparation = Panel("Preparation", root.transform);
            var notification = Panel("Notification", root.transform);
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
            var modifiers = preparation.AddComponent<NightMissionModifierManager>();
            Set(modifiers, "container", Make("Modifiers", preparation.transform).transform);
            Set(modifiers, "displayPrefab", ModifierDisplayPrefab());
            Set(modifiers, "missionPreperationNextButton", send.GetComponent<Button>());
            Set(gui, "missionNotification", notification.GetComponent<Animator>());
            Set(gui, "missionNotificationPanelContainer", Make("Mission", notification.transform).transform);
            Set(gui, "missionNotificationStatus", Make("Status", notification.transform, typeof(Text)).GetComponent<Text>());
            var collect = Make("Collect", notification.transform, typeof(Button));
            Set(gui, "nightMissionButtonPrefab", NightMissionButtonPrefab());
            Set(gui, "characterButtonPrefab", CharacterButtonPrefab());
            var open = Make("Night Missions", root.transform, typeof(Button));
            Set(Set(open.AddComponent<NightMissionInitButton>(), "button", open.GetComponent<Button>()), "textField",
                Make("Text", open.transform, typeof(Text)).GetComponent<Text>());
            Set(Set(open.AddComponent<ShowElementInCertainWaves>(), "minWaveVisible", 2), "maxWaveVisible", int.MaxValue); // from the first won day on
            root.SetActive(true);

            open.GetComponent<Button>().onClick.AddListener(gui.showNightMissionSelection);
            cancel.GetComponent<Button>().onClick.AddListener(gui.CancelNightMissionSelection);
            next.GetComponent<Button>().onClick.AddListener(gui.HideNightMissionSelection);
            next.GetComponent<Button>().onClick.AddListener(gui.showNightMissionPrep);
            send.GetComponent<Button>().onClick.AddListener(() => sender.SendToMission());
            send.GetComponent<Button>().onClick.AddListener(gui.HideNightMissionPrep);
            collect.GetComponent<Button>().onClick.AddListener(gui.HideNotification);
            collect.GetComponent<Button>().onClick.AddListener(sender.FinalizeMission);
            return sender;
        }

        /// <summary>A night missions' panel that its animator's "open" shows and hides (FadedBy).</summary>
        static GameObject Panel(string name, Transform parent, params System.Type[] components)
        {
            var panel = Make(name, parent, typeof(Animator), typeof(CanvasGroup));
            foreach (var type in components) panel.AddComponent(type);
            return FadedBy(panel, "open");
        }

        /// <summary>The panel (its animator and canvas group) that its animator's bool parameter shows and hides: its canvas group
        /// fades in, taking presses, or out, taking none; hidden at first.</summary>
        static GameObject FadedBy(GameObject panel, string parameter)
        {
            var group = panel.GetComponent<CanvasGroup>();
            group.alpha = 0f;
            group.interactable = group.blocksRaycasts = false;
            AnimationClip Fade(string clip, float to)
            {
                var fade = new AnimationClip { name = clip, length = 0.25f };
                fade.SetCurve("", typeof(CanvasGroup), "m_Alpha", AnimationCurve.Linear(0f, 1f - to, fade.length, to));
                foreach (var property in new[] { "m_Interactable", "m_BlocksRaycasts" })
                    fade.SetCurve("", typeof(CanvasGroup), property, AnimationCurve.Constant(0f, fade.length, to));
                return fade;
            }
            panel.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState(parameter, 1, Fade("Open", 1f)).AddState(parameter, 0, Fade("Close", 0f));
            return panel;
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

        /// <summary>A night mission's modifier in the preparation panel: its text, its icon and the cross shown while it keeps
        /// the mission from starting.</summary>
        static MissionModifierDisplay ModifierDisplayPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("ModifierDisplay");
            var display = prefab.AddComponent<MissionModifierDisplay>();
            Set(display, "textField", Make("Text", prefab.transform, typeof(Text)).GetComponent<Text>());
            Set(display, "icon", Make("Icon", prefab.transform, typeof(Image)).GetComponent<Image>());
            Set(display, "notReadyIndicator", Make("Cross", prefab.transform, typeof(Image)));
            return display;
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
