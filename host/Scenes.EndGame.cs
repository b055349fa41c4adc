// The "Game" scene's end of a run (job J26): the end-game panel (victory or defeat, the day reached, the defeat's blocker,
// the back-to-menu button), its rating panel over the scene's run rater, and the rewarder that adds the run's final score
// to the run specialization's experience; beside the rating, the winning team and the fallen (EndGameSurvivorPanel), and on
// the end panel the specialization's XP bar with its level-ups (ExperienceFeedbackPanel, J41).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The run specializations' progress (their Leveling), saved with the run persister's specializations.</summary>
        static RunSpecializationPersistency SpecializationProgress() =>
            Set(ScriptableObject.CreateInstance<RunSpecializationPersistency>(), "runSpecializations", Get(RunPersistency(), "runSpecializationList"));

        /// <summary>Adds the end-game panel and its rating panel under the canvas, and the experience rewarder, all over the
        /// given run rater; the rewarder saves with the given save.</summary>
        static void AddEndGame(Transform canvas, RunRater rater, SaveGameManager save)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;

            var rating = Ui("RatingPanel", canvas, typeof(CanvasGroup), typeof(VerticalLayoutGroup));
            rating.SetActive(false);
            var ratingPanel = rating.AddComponent<RatingPanel>();
            Set(Set(ratingPanel, "runRater", rater), "tweenSetting", tween);
            Set(Set(ratingPanel, "canvasGroup", rating.GetComponent<CanvasGroup>()), "layoutGroup", rating.GetComponent<VerticalLayoutGroup>());
            Set(Set(ratingPanel, "ratingTextPrefab", RatingTextPrefab()), "ratingMultiplierPrefab", RatingTextPrefab());
            foreach (var divider in new[] { "multipliersDivider", "finalScoreDivider", "highscoresButton" })
                Set(ratingPanel, divider, Fill(Ui<RatingDivider>(divider, rating.transform)));
            Set(ratingPanel, "finalScore", Fill(Ui<RatingText>("FinalScore", rating.transform)));
            Set(Set(ratingPanel, "delayBetweenItems", 0.2f), "itemHeight", 40f);
            Fill(ratingPanel);
            rating.SetActive(true);
            AddRunBoard(canvas, rating.transform.Find("highscoresButton").gameObject, tween); // J45

            var end = Ui("EndGamePanel", canvas, typeof(Animator));
            end.SetActive(false);
            var panel = end.AddComponent<EndGamePanel>();
            var back = Ui("BackToMenuButton", end.transform, typeof(Button)).AddComponent<BackToMenuButton>();
            back.GetComponent<Button>().onClick.AddListener(back.OnPressed);
            Set(Set(panel, "_backToMenuButton", back), "ratingPanel", ratingPanel);
            Set(Set(panel, "tweenSetting", tween), "defeatfadeAlpha", 0.5f);
            Set(Set(Set(panel, "defeatFadeDuration", 0.5f), "defeatWaitDuration", 0.5f), "ratingPanelDelay", 0.5f);
            Fill(panel);
            AddExperienceFeedback(end.transform, ratingPanel, tween); // J41
            end.SetActive(true);
            AddEndGameSurvivors(canvas);

            var rewarder = Make("RunSpecializationExperienceRewarder", null).AddComponent<RunSpecializationExperienceRewarder>();
            Set(Set(rewarder, "runRater", rater), "saveGameManager", save);
        }

        /// <summary>The end panel's XP bar of the run's specialization (its colour; the XP and the XP a level needs, this level and
        /// the next, or the chaos path's level alone), which the rewarder's XP moves once the rating has shown, with a bubble for
        /// each level-up.</summary>
        static void AddExperienceFeedback(Transform end, RatingPanel rating, PanelTweenSetting tween)
        {
            var go = Ui("Experience", end);
            go.SetActive(false);
            var feedback = Set(Set(go.AddComponent<ExperienceFeedbackPanel>(), "ratingPanel", rating), "tweenEase", DG.Tweening.Ease.OutSine);
            Set(Set(Set(feedback, "minBarSize", 0f), "fullBarSize", 300f), "tweenDuration", 1f);
            var bar = Ui<Image>("Bar", go.transform);
            Fill(Set(Set(feedback, "barTransform", bar.transform), "colorable", bar));
            var bubble = Ui("LevelUpBubble", go.transform.Find("originalLevelupParent"), typeof(CanvasGroup)).AddComponent<LevelUpBubble>();
            Set(feedback, "levelUpBubble", Set(Set(bubble, "tweenSetting", tween), "multiplierField", Ui<TMPro.TextMeshProUGUI>("Multiplier", bubble.transform)));
            foreach (var level in new[] { "currentLevelTextField", "nextLevelTextField" })
                go.transform.Find(level).SetParent(go.transform.Find("normalLevelObject"), false);
            go.transform.Find("chaosLevelTextField").SetParent(go.transform.Find("chaosLevelObject"), false);
            go.SetActive(true);
        }

        /// <summary>The end's survivors beside the rating: on a won run the winning team, then the fallen by the day they died (a
        /// line each: name, days, level badge), shown one after another once the rating has shown.</summary>
        static void AddEndGameSurvivors(Transform canvas)
        {
            var go = Ui("EndGameSurvivorPanel", canvas, typeof(VerticalLayoutGroup));
            go.SetActive(false);
            var panel = go.AddComponent<EndGameSurvivorPanel>();
            var survivor = EngineLoop.CreatePrefab("Survivor").AddComponent<RectTransform>().gameObject.AddComponent<EndGameSurvivorRepresentation>();
            Set(Set(survivor, "daysColor", Color.gray), "tweenDuration", 0.3f);
            Set(survivor, "canvasGroup", survivor.gameObject.AddComponent<CanvasGroup>()); // the line hidden until it slides in
            Set(survivor, "badgesList", Set(ScriptableObject.CreateInstance<CharacterBadgesList>(), "badgeSprites", new[] { new CharacterBadgesList.BadgeColorSetting { badgeColor = Color.white } }));
            Fill(survivor);
            Set(Set(panel, "deadSurvivorPrefab", survivor), "winningSurvivorPrefab", survivor);
            Set(panel, "layoutGroup", go.GetComponent<VerticalLayoutGroup>());
            Set(Set(panel, "scrollRectTran", go.transform), "winningTeamTitle", Title("winningTeamTitle", go.transform));
            Set(panel, "deadSurvivorsTitle", Title("deadSurvivorsTitle", go.transform));
            Set(Set(Set(panel, "delayBetweenItems", 0.2f), "itemHeight", 40f), "maxItemsInView", 8f);
            Fill(panel);
            go.SetActive(true);
        }

        /// <summary>A title over the end's survivors, hidden until it fades in.</summary>
        static RatingDivider Title(string name, Transform parent)
        {
            var title = Ui(name, parent, typeof(CanvasGroup)).AddComponent<RatingDivider>();
            return Set(Set(title, "canvasGroup", title.GetComponent<CanvasGroup>()), "tweenDuration", 0.3f);
        }

        /// <summary>A rating line: its title and score, sliding in from a hidden place.</summary>
        static RatingText RatingTextPrefab() => Fill(EngineLoop.CreatePrefab("RatingText").AddComponent<RectTransform>().gameObject.AddComponent<RatingText>());
    }
}
