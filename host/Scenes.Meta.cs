// Meta panels of the "Main Menu" scene (progress kept between runs): the reward overlay that shows redeemed reward
// bundles (RewardDisplayManager, RewardRedeemerController) and the loot-crate data (LootCrateManager and its
// progression). The lead calls AddMetaPanels from BuildMainMenu.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.Games.CrateSystem;

namespace Host
{
    public static partial class Scenes
    {
        public static void AddMetaPanels(Transform canvas)
        {
            var overlay = Make("Reward Overlay", canvas);
            overlay.SetActive(false);
            // The overlay's and the summary's showing clips end in FinishOpening, as their animation events do.
            overlay.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("visible", 1, Clip("Show", "FinishOpening"));
            var single = Make("Single Reward", overlay.transform);
            RewardGraphic("Reward", single.transform);
            var close = Make("Close", single.transform, typeof(Button));
            var next = Make("Next", overlay.transform, typeof(Button));
            var summary = Make("Summary", overlay.transform, typeof(Animator), typeof(CanvasGroup), typeof(RewardSummary));
            summary.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("visible", 1, Clip("Open", "FinishOpening"));
            Set(summary.GetComponent<RewardSummary>(), "endButton", Make("End", summary.transform, typeof(Button)));
            var content = Make("Content", Make("Scroll", summary.transform, typeof(ScrollRect)).transform);
            var prefab = EngineLoop.MakePrefab(RewardGraphic("Summary Reward", null).gameObject);

            var manager = overlay.AddComponent<RewardDisplayManager>();
            Set(manager, "nextButton", next);
            Set(manager, "summaryPanel", summary.GetComponent<RewardSummary>());
            Set(manager, "summaryPanelContent", content.transform);
            Set(manager, "summaryPanelRewardPrefab", prefab.GetComponent<RewardDisplayGraphic>());
            Set(manager, "singleRewardPanel", single);
            Set(manager, "singleRewardCloseButton", close);
            var sound = ScriptableObject.CreateInstance<VariableSound>();
            Set(manager, "soundEffect", Set(sound, "sourceClips", new[] { AudioClip.Create("reward", 44100, 1, 44100, false) }));
            overlay.AddComponent<RewardRedeemerController>();
            overlay.SetActive(true);
            next.GetComponent<Button>().onClick.AddListener(manager.NextReward);
            close.GetComponent<Button>().onClick.AddListener(manager.NextReward);
            summary.transform.Find("End").GetComponent<Button>().onClick.AddListener(manager.ClosePopup);
            if (RAGameManager.FindInstance() != null) AddCrates(canvas);
            Achievements(canvas);
        }

        static LootCrateManager lootCrates;

        /// <summary>The loot-crate store, made once (the game finds it as the one LootCrateManager asset).</summary>
        public static LootCrateManager LootCrates => lootCrates != null ? lootCrates : lootCrates = CrateData();

        /// <summary>One kind of crate ("wooden": unlocks in an hour, holds 50 parts twice), found from day 1.</summary>
        static LootCrateManager CrateData()
        {
            var duration = Set(ScriptableObject.CreateInstance<ScriptableDuration>(), "durationInSeconds", 3600L);
            var parts = ScriptableObject.CreateInstance<PartsRewardType>();
            Set(parts, "rewardName", "Part");
            Set(parts, "rewardNamePlural", "Parts");
            var bundle = ScriptableObject.CreateInstance<RewardBundleDefinition>();
            bundle.NumOfRewards = 2;
            Set(bundle, "_weightedRewards", new[] { new RewardBundleDefinition.WeightedRewardDefinition {
                RewardDefinition = new RewardDefinition { RewardType = parts, Arguments = new RewardArguments { Amount = 50 } }, Weight = 1 } });
            var crate = ScriptableObject.CreateInstance<LootCrateType>();
            crate.name = "wooden";
            Set(crate, "uniqueId", "wooden");
            Set(crate, "openDuration", duration);
            Set(crate, "possibleRewardCombinations", new[] { new LootCrateType.WeightedRewardBundleDefinition { BundleDefinition = bundle, Weight = 1 } });
            var progression = ScriptableObject.CreateInstance<LootCrateProgression>();
            Set(progression, "allCrateTypes", new[] { crate });
            Set(progression, "progressionDefinition", new[] { new LootCrateProgression.WaveProgressionDefinition { StartWave = 1,
                AvailableCrates = new[] { new LootCrateProgression.WeightedCrate { CrateType = crate, weight = 1 } } } });
            var manager = ScriptableObject.CreateInstance<LootCrateManager>();
            return Set(manager, "crateProgression", progression);
        }

        /// <summary>The achievements as the encyclopedia's achievements category lists them: "stockpile 1000 parts" (watched in
        /// the menu), and those watched in a run: 3 zombies killed within 5 seconds, every house of a day's map searched, the
        /// four map pieces, 50 food, threat 10, 2 minutes of a night survived, something bought at the merchant, 50 parts spent
        /// at vending machines, a run won, won with melee weapons only, won with 2000 points.</summary>
        static AchievementData[] AchievementEntries() => new[] { ("STOCKPILE_SCRAP", "Scrap hoarder"), ("KILL_STREAK", "Zombie slayer"),
            ("SEARCH_HOUSES", "House searcher"), ("MAP_PIECES", "Cartographer"), ("STOCKPILE_FOOD", "Full pantry"), ("THREAT_LEVEL", "Hunted"),
            ("SURVIVE_NIGHT", "Night owl"), ("BUY_SOMETHING", "Customer"), ("VENDING", "Snack addict"), ("WIN_RUN", "Survivor"),
            ("WIN_MELEE", "Close quarters"), ("WIN_POINTS", "High scorer") }.Select(a => Achievement("ach." + a.Item1, a.Item2)).ToArray();

        static AchievementData Achievement(string id, string title) =>
            Set(Set(ScriptableObject.CreateInstance<AchievementData>(), "id", id), "title", title);

        /// <summary>The achievements watched in the scene (in a run, or else in the menu with the button that opens the
        /// platform's achievements), unlocking their entries in the encyclopedia's states. A run's are made as the scene has
        /// loaded (they watch the merchant's inventories, the threat's manager and the rater the scene builds after them).</summary>
        static void Achievements(Transform parent)
        {
            var holder = Make("Achievements", parent);
            holder.SetActive(false);
            var entries = AchievementEntries();
            T Add<T>(string id) where T : AbstractAchievement => Set(Set(holder.AddComponent<T>(), "persistency", EncyclopediaStates), "data", entries.Single(e => e.Id == id));
            if (RAGameManager.FindInstance() != null)
            {
                WhenLoaded(() =>
                {
                    Set(Set(Add<KillsInTimeframeAchievement>("KILL_STREAK"), "zombieKillsNeeded", 3), "timeFrame", 5f);
                    Add<SearchHousesAchievement>("SEARCH_HOUSES");
                    Set(Set(Add<MapPiecesAchievement>("MAP_PIECES"), "manager", RunMapPieces()), "needed", 4);
                    Set(Add<StockpileFoodAchievement>("STOCKPILE_FOOD"), "foodNeeded", 50);
                    Set(Add<ThreatLevelAchievement>("THREAT_LEVEL"), "needed", 10);
                    Set(Add<SurviveNightTimeAchievement>("SURVIVE_NIGHT"), "timeNeeded", 120f);
                    var merchant = Object.FindObjectOfType<MerchantShop>(true);
                    Set(Add<BuySomethingAchievement>("BUY_SOMETHING"), "inventories", new[] { "weaponInventory", "itemsInventory", "powersInventory" }.Select(f => Get<Inventory>(merchant, f)).ToArray());
                    Set(Set(Add<UseVendingMachineAchievement>("VENDING"), "spentMoneyNeeded", 50), "persistencySuffix", "vending");
                    Add<WinFinalWaveAchievement>("WIN_RUN");
                    Add<WinRunWithMeleeOnlyAchievement>("WIN_MELEE");
                    Set(Set(Add<WinRunWithPointsAchievement>("WIN_POINTS"), "runRater", Get<RunRater>(RAGameManager.FindInstance(), "runRater")), "pointsNeeded", 2000);
                    holder.SetActive(true);
                });
                return;
            }
            Set(Add<StockpileScrapAchievement>("STOCKPILE_SCRAP"), "scrapNeeded", 1000);
            Ui("Achievements Button", parent, typeof(Button), typeof(AchievementButton)).GetComponent<Button>().onClick
                .AddListener(parent.Find("Achievements Button").GetComponent<AchievementButton>().ShowAchievements);
            // The platform's achievements mark their entries in the encyclopedia as the menu starts.
            var fromPlatform = Make("SteamAchievementsToEncyclopedia", parent, typeof(SteamAchievementsToEncyclopedia)).GetComponent<SteamAchievementsToEncyclopedia>();
            Set(Set(fromPlatform, "achievementList", Set(ScriptableObject.CreateInstance<AchievementList>(), "objects", entries)), "persistency", EncyclopediaStates);
            holder.SetActive(true);
        }

        /// <summary>The meta objective slots (ObjectiveSystem): one slot drawing from two sources, "own 10 parts" then
        /// "own 100 parts", and "own 5 parts" (drawn when the first is skipped), with the objectives overview and its button
        /// (and in a run the compact status).</summary>
        public static ObjectiveSystem AddObjectiveSystem(Transform parent)
        {
            SimpleObjectiveSource Source(params AbstractObjectiveDefinition[] objectives) =>
                Set(ScriptableObject.CreateInstance<SimpleObjectiveSource>(), "objectiveDefinitions", objectives);
            var composite = ScriptableObject.CreateInstance<CompositeObjectiveSource>();
            composite.id = "main";
            Set(composite, "subSources", new[] { Source(OwnParts("own_parts_10", 10), OwnParts("own_parts_100", 100)), Source(OwnParts("own_parts_5", 5)) });
            var holder = Make("Objectives", parent);
            holder.SetActive(false);
            var system = Set(holder.AddComponent<ObjectiveSystem>(), "baseSources", new[] { composite });
            holder.SetActive(true);
            var overview = ObjectiveOverview(parent, system);
            // The menu's button opens the overview with its controls (collect, skip, new); in a run the compact status shows each
            // slot's progress, and its button the overview to look at.
            var inRun = RAGameManager.FindInstance() != null;
            var button = Ui("Objectives Button", parent, typeof(Button)).GetComponent<Button>();
            if (!inRun) button.onClick.AddListener(() =>
            {
                overview.SetVisiblity(true);
                overview.Build();
                overview.SetRewardCollectionEnabled(true);
                overview.SetSkipEnabled(!system.SkipNotAvailable);
                overview.SetNewEnabled(true);
                overview.SetVisiblity(true);
            });
            else
            {
                var compact = Ui("Objectives Status", parent);
                compact.SetActive(false);
                var status = Set(Set(compact.AddComponent<CompactObjectiveStatusUI>(), "objectiveSystem", system), "overviewUI", overview);
                Set(status, "prefab", ObjectiveProgressPrefab());
                compact.SetActive(true);
                button.onClick.AddListener(() => { status.ShowFullOverview(); overview.Build(); });
            }
            return system;
        }

        /// <summary>The objectives overview: a line a slot (its description and progress; collect, new and skip buttons; the
        /// "no more" overlay) and a gap after it, and the close button.</summary>
        static ObjectiveOverViewUI ObjectiveOverview(Transform parent, ObjectiveSystem system)
        {
            var go = Ui("Objectives Overview", parent, typeof(Animator));
            go.SetActive(false);
            var overview = Set(go.AddComponent<ObjectiveOverViewUI>(), "objectiveSystem", system);
            Set(Set(overview, "targetTransform", Ui("Slots", go.transform).transform), "gapPrefab", EngineLoop.CreatePrefab("Gap"));
            var close = Ui("Close", go.transform, typeof(Button)).GetComponent<Button>();
            Set(overview, "closeButton", close);
            close.onClick.AddListener(() => overview.SetVisiblity(false));
            var line = EngineLoop.CreatePrefab("Objective");
            line.AddComponent<RectTransform>();
            var instance = line.AddComponent<ObjectiveOverviewInstanceUI>();
            Set(Set(instance, "background", line.AddComponent<Image>()), "description", Ui<Text>("Description", line.transform));
            Set(instance, "progressInstance", ObjectiveProgressPrefab(line.transform));
            foreach (var name in new[] { "collectButton", "newButton", "skipButton" })
                Set(instance, name, Ui(name.Replace("Button", ""), line.transform, typeof(Button)).GetComponent<Button>());
            Set(Set(instance, "finishedColor", Color.yellow), "noMoreOverlay", Ui("No More", line.transform));
            Set(overview, "prefab", instance);
            go.SetActive(true);
            return overview;
        }

        /// <summary>A slot's progress: its fill and, once completed, its checkmark.</summary>
        static ObjectiveProgressUIInstance ObjectiveProgressPrefab(Transform parent = null)
        {
            var go = parent != null ? Ui("Progress", parent) : EngineLoop.CreatePrefab("Progress");
            if (parent == null) go.AddComponent<RectTransform>();
            var progress = go.AddComponent<ObjectiveProgressUIInstance>();
            Set(progress, "fillImage", Ui<Image>("Fill", go.transform));
            return Set(progress, "checkmarkImage", Ui<Image>("Checkmark", go.transform));
        }

        static OwnPartsObjectiveDefinition OwnParts(string id, float quantity)
        {
            var objective = ScriptableObject.CreateInstance<OwnPartsObjectiveDefinition>();
            objective.name = id;
            Set(objective, "_id", id);
            Set(Set(objective, "quantity", quantity), "formattedDescriptionKey", "Own {{quantity}} parts");
            objective.Quantity = 1;
            return objective;
        }

        /// <summary>The run rating of the points play feeds, with the names the rating panel shows: 5 a kill (of the kinds
        /// CountKills names), 5 a 10 parts found, 10 a night tick survived, and for a won run 500 and 100 a day survived and
        /// 50 a survivor alive; 100 for a tutorial completed unskipped; 20 a day's objective completed on a day whose
        /// objectives were not all completed, 50 a day won with all of them completed; a difficulty bonus of +50% on the harder difficulty given.</summary>
        public static RunRater RunRating(Difficulty harder)
        {
            var kills = Set(Set(ScriptableObject.CreateInstance<KillRatingPoints>(), "ratingInterval", 1), "pointsPerInterval", 5f);
            Set(Set(kills, "persistencyId", "zombies"), "raritiesToCount", new Rarity[0]);
            var parts = Set(Set(ScriptableObject.CreateInstance<FoundPartsRatingPoints>(), "interval", 10), "perIntervalPoints", 5);
            var nights = Set(Set(ScriptableObject.CreateInstance<NightSurvivalRating>(), "ratingInterval", 1), "pointsPerInterval", 10f);
            var won = Set(ScriptableObject.CreateInstance<WinRatingPoints>(), "pointsForWin", 500);
            var days = Set(Set(ScriptableObject.CreateInstance<SurvivedDaysRatingPoints>(), "iswon", won), "pointsPerDay", 100);
            var alive = Set(ScriptableObject.CreateInstance<AliveSurvivorsRatingPoints>(), "pointsPerSurvivor", 50);
            var tutorial = Set(ScriptableObject.CreateInstance<TutorialCompleteRatable>(), "pointsForComplete", 100);
            var objectives = Set(ScriptableObject.CreateInstance<CompleteSingleObjectiveRatable>(), "pointsPerObjective", 20);
            var objectiveDays = Set(ScriptableObject.CreateInstance<CompletedAllObjectivesRunRating>(), "pointsPerCompletedDay", 50);
            var ratables = new ScriptableObject[] { kills, parts, nights, won, days, alive, tutorial, objectives, objectiveDays };
            var names = new[] { "kills", "parts", "nights", "won", "days", "survivors", "tutorial", "objectives", "objective_days" };
            for (int i = 0; i < ratables.Length; i++) Set(ratables[i], "nameKey", names[i]);
            var difficulty = ScriptableObject.CreateInstance<DifficultyRating>();
            Set(difficulty, "_difficultyToMutliplier", new[] { new DifficultyToMutliplierMapping { diff = harder, bonusMultiplier = 0.5f, nameOverride = "difficulty" } });
            var rater = ScriptableObject.CreateInstance<RunRater>();
            Set(rater, "ratableList", Set(ScriptableObject.CreateInstance<RunRatableList>(), "objects", ratables));
            return Set(rater, "multiplierList", Set(ScriptableObject.CreateInstance<RunMultiplierList>(), "objects", new ScriptableObject[] { difficulty }));
        }

        /// <summary>The rating's kills count the zombies of the kinds a run meets (the scene's zombie manager's tiers).</summary>
        static void CountKills(RunRater rater)
        {
            var tiers = Get<TieredAvailableZombies[]>(Object.FindObjectOfType<AvailableZombieManager>(), "tiers");
            Set(rater.OrderedRatables.OfType<KillRatingPoints>().Single(), "raritiesToCount",
                tiers.SelectMany(t => t.AvailableZombies).Select(z => z.ZombieType.Rarity).Distinct().ToArray());
        }

        static RewardDisplayGraphic RewardGraphic(string name, Transform parent)
        {
            var go = Make(name, parent, typeof(Animator), typeof(RewardDisplayGraphic));
            var graphic = go.GetComponent<RewardDisplayGraphic>();
            Set(graphic, "amountText", Make("Amount", go.transform, typeof(Text)).GetComponent<Text>());
            Set(graphic, "icon", Make("Icon", go.transform, typeof(Image)).GetComponent<Image>());
            return Set(graphic, "nameText", Make("Name", go.transform, typeof(Text)).GetComponent<Text>());
        }
    }
}
