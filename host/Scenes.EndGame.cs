// The "Game" scene's end of a run (job J26): the end-game panel (victory or defeat, the day reached, the defeat's blocker,
// the back-to-menu button), its rating panel over the scene's run rater, and the rewarder that adds the run's final score
// to the run specialization's experience.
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
            end.SetActive(true);

            var rewarder = Make("RunSpecializationExperienceRewarder", null).AddComponent<RunSpecializationExperienceRewarder>();
            Set(Set(rewarder, "runRater", rater), "saveGameManager", save);
        }

        /// <summary>A rating line: its title and score, sliding in from a hidden place.</summary>
        static RatingText RatingTextPrefab() => Fill(EngineLoop.CreatePrefab("RatingText").AddComponent<RectTransform>().gameObject.AddComponent<RatingText>());
    }
}
