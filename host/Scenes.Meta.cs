// Meta panels of the "Main Menu" scene (progress kept between runs): the reward overlay that shows redeemed reward
// bundles (RewardDisplayManager, RewardRedeemerController) and the loot-crate data (LootCrateManager and its
// progression). The lead calls AddMetaPanels from BuildMainMenu.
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
            overlay.AddComponent<Animator>();
            var single = Make("Single Reward", overlay.transform);
            RewardGraphic("Reward", single.transform);
            var close = Make("Close", single.transform, typeof(Button));
            var next = Make("Next", overlay.transform, typeof(Button));
            var summary = Make("Summary", overlay.transform, typeof(Animator), typeof(CanvasGroup), typeof(RewardSummary));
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
            LootCrates = CrateData();
            Achievements(canvas);
        }

        /// <summary>The loot-crate store of the menu scene's panels.</summary>
        public static LootCrateManager LootCrates { get; private set; }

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

        /// <summary>The achievements watched in the scene: "stockpile 1000 parts".</summary>
        static void Achievements(Transform parent)
        {
            var persistency = Resources.FindObjectsOfTypeAll<EncyclopediaPersistency>();
            var data = Set(ScriptableObject.CreateInstance<AchievementData>(), "id", "ach.STOCKPILE_SCRAP");
            Set(data, "title", "Scrap hoarder");
            var holder = Make("Achievements", parent);
            holder.SetActive(false);
            var scrap = holder.AddComponent<StockpileScrapAchievement>();
            Set(scrap, "persistency", persistency.Length > 0 ? persistency[0] : ScriptableObject.CreateInstance<EncyclopediaPersistency>());
            Set(scrap, "data", data);
            Set(scrap, "scrapNeeded", 1000);
            holder.SetActive(true);
        }

        /// <summary>The meta objective slots (ObjectiveSystem): one slot drawing from "own 100 parts", then
        /// "own 200 parts". The lead calls it from the builder of the scene that holds the objectives overview.</summary>
        public static ObjectiveSystem AddObjectiveSystem(Transform parent)
        {
            var own100 = OwnParts("own_parts_100", 100);
            var own200 = OwnParts("own_parts_200", 200);
            var simple = Set(ScriptableObject.CreateInstance<SimpleObjectiveSource>(), "objectiveDefinitions",
                new AbstractObjectiveDefinition[] { own100, own200 });
            var composite = ScriptableObject.CreateInstance<CompositeObjectiveSource>();
            composite.id = "main";
            Set(composite, "subSources", new[] { simple });
            var holder = Make("Objectives", parent);
            holder.SetActive(false);
            var system = Set(holder.AddComponent<ObjectiveSystem>(), "baseSources", new[] { composite });
            holder.SetActive(true);
            return system;
        }

        static OwnPartsObjectiveDefinition OwnParts(string id, float quantity)
        {
            var objective = ScriptableObject.CreateInstance<OwnPartsObjectiveDefinition>();
            objective.name = id;
            Set(objective, "_id", id);
            Set(objective, "quantity", quantity);
            objective.Quantity = 1;
            return objective;
        }

        /// <summary>The run rating: chill points (5 a 10 chilled) and a difficulty bonus (+50% on the difficulty
        /// given), with the names the rating panel shows.</summary>
        public static RunRater RunRating(Difficulty bonusDifficulty)
        {
            var chill = ScriptableObject.CreateInstance<ChillRating>();
            Set(chill, "ratingInterval", 10);
            Set(Set(chill, "pointsPerInterval", 5f), "nameKey", "chill");
            var difficulty = ScriptableObject.CreateInstance<DifficultyRating>();
            Set(difficulty, "_difficultyToMutliplier", new[] { new DifficultyToMutliplierMapping { diff = bonusDifficulty, bonusMultiplier = 0.5f, nameOverride = "difficulty" } });
            var rater = ScriptableObject.CreateInstance<RunRater>();
            Set(rater, "ratableList", Set(ScriptableObject.CreateInstance<RunRatableList>(), "objects", new ScriptableObject[] { chill }));
            return Set(rater, "multiplierList", Set(ScriptableObject.CreateInstance<RunMultiplierList>(), "objects", new ScriptableObject[] { difficulty }));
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
