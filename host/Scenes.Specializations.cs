// The run's choices (job J02): the game's difficulties, each locked until a run specialization reaches its level, and
// the run specializations (standard; chaos, open once a run was won or chaos reached level 3), with their initials and
// unlockables. They are made once a session with the run persister, so that the menu, the Game scene and both saves
// hold the same ones; the menu's difficulty panel and meta tree choose among them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The game's difficulties: normal, and hard (enemies deal and take 1.5 times as much; open from level 2);
        /// both spawn the zombies of a day as the day's spawner says (amount and frequency 1).</summary>
        public static DifficultyList Difficulties { get; private set; }
        /// <summary>The run specializations: standard, then chaos.</summary>
        public static RunSpecializationList Specializations { get; private set; }

        /// <summary>Makes the difficulties and run specializations of the session, and the object that keeps the chosen ones
        /// across scenes (the standard specialization and normal difficulty until the player picks others).</summary>
        static GameObject RunChoices()
        {
            Difficulties = Set(ScriptableObject.CreateInstance<DifficultyList>(), "objects",
                new ScriptableObject[] { Difficulty("normal", 1f), Difficulty("hard", 1.5f) });
            var standard = Specialization<RunSpecialization>("standard", Color.white,
                new ScriptableObject[] { Power("airstrike"), Medkit() }, WithRunModifiers(Power("heal"), BaseItem("medkit_plus")));
            var chaos = Specialization<ChaosRunSpecialization>("chaos", Color.red, new ScriptableObject[] { Power("dice") }, Power("nuke"));
            Set(chaos, "unlockRequirement", "specialization/chaos_requirement");
            Specializations = Set(ScriptableObject.CreateInstance<RunSpecializationList>(), "objects", new ScriptableObject[] { standard, chaos });
            Set(chaos, "list", Specializations);

            var holder = new GameObject("RunChoices");
            Object.DontDestroyOnLoad(holder);
            holder.SetActive(false);
            Set(holder.AddComponent<RunSpecializationSelection>(), "runSpecialization", standard);
            Set(holder.AddComponent<DifficultySelectionState>(), "currentDifficulty", Difficulties.Objects<Difficulty>()[0]);
            holder.SetActive(true);
            return holder;
        }

        static Difficulty Difficulty(string id, float enemyMultiplier)
        {
            var difficulty = Set(ScriptableObject.CreateInstance<Difficulty>(), "difficultyId", id);
            Set(Set(difficulty, "spawnAmountModifier", 1f), "spawnFrequencyModifier", 1f);
            return Set(Set(difficulty, "enemyDMGMultiplier", enemyMultiplier), "enemyHealthMultiplier", enemyMultiplier);
        }

        static T Specialization<T>(string id, Color color, ScriptableObject[] initials, params ScriptableObject[] unlockables) where T : RunSpecialization
        {
            var specialization = Set(Set(ScriptableObject.CreateInstance<T>(), "specializationId", id), "specializationColor", color);
            Set(Set(specialization, "initials", initials), "unlockables", unlockables);
            return Set(specialization, "signatures", new ScriptableObject[0]);
        }

        /// <summary>The menu's run choice under the canvas: the meta tree (a path toggle for each specialization, a node for
        /// each of the chosen one's initials and unlockables, confirm (also a pad's StartGame) and cancel) and, in front of it, the difficulty panel
        /// with a button for each difficulty (shown once hard is open). Returns the difficulty panel.</summary>
        static DifficultyUI AddRunChoice(Transform canvas)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;

            var meta = Make("Meta Tree", canvas, typeof(RectTransform), typeof(CanvasGroup));
            meta.SetActive(false);
            var metaPanel = meta.AddComponent<MetaTreePanel>();
            Set(Set(metaPanel, "canvasGroup", meta.GetComponent<CanvasGroup>()), "tweenSetting", tween);
            Set(Set(metaPanel, "runSpecializationList", Specializations), "summaryColor", Color.gray);
            var scroll = Make("Scroll", meta.transform, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            scroll.viewport = (RectTransform)Make("Viewport", scroll.transform, typeof(RectTransform)).transform;
            scroll.content = (RectTransform)Make("Content", scroll.viewport, typeof(RectTransform)).transform;
            scroll.content.sizeDelta = new Vector2(800f, 100f);
            Set(Set(metaPanel, "scrollRect", scroll), "content", scroll.content);
            var toggles = Make("Toggles", meta.transform, typeof(RectTransform), typeof(ToggleGroup));
            Set(Set(metaPanel, "toggleContainer", toggles.transform), "toggleGroup", toggles.GetComponent<ToggleGroup>());
            Set(Set(metaPanel, "togglePrefab", PathTogglePrefab(tween)), "itemPrefab", Fill(MetaTreeNodePrefab()));
            var confirm = Make("confirmButton", meta.transform, typeof(Button));
            confirm.GetComponent<Button>().onClick.AddListener(metaPanel.HandleConfirmButton);
            // A pad's StartGame presses it while the meta tree is shown.
            Set(confirm.AddComponent<ControllerTriggeredButton>(), "buttonKey", RewiredButtonKey.StartGame);
            Set(confirm.AddComponent<ControllerVisibleCanvasRestriction>(), "canvasGroup", meta.GetComponent<CanvasGroup>());
            Make("cancelButton", meta.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(metaPanel.HandleCancelButton);
            foreach (var name in new[] { "confirmButton", "cancelButton", "chaosDescriptionObject", "standardTitle", "summaryTitle", "changePagesContainer" })
                Set(metaPanel, name, meta.transform.Find(name)?.gameObject ?? Make(name, meta.transform));
            Set(Set(metaPanel, "background", Ui<Image>("Background", meta.transform)), "barBackground", Ui<Image>("Bar", meta.transform));
            meta.SetActive(true);

            var difficulty = Make("Difficulty", canvas);
            difficulty.SetActive(false);
            var panel = Make("Panel", difficulty.transform);
            panel.SetActive(false); // shown with the panel
            var normal = DifficultySelector("Normal", panel.transform, 0, 0);
            var hard = DifficultySelector("Hard", panel.transform, 1, 2);
            var difficultyUi = Set(Set(difficulty.AddComponent<DifficultyUI>(), "mustBeUnlockedToShow", hard), "tweenSetting", tween);
            Set(Set(difficultyUi, "canvasGroup", difficulty.AddComponent<CanvasGroup>()), "panel", panel.transform);
            Set(difficultyUi, "background", Make("Background", difficulty.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            difficulty.SetActive(true);
            return difficultyUi;
        }

        /// <summary>A difficulty's button: it picks the difficulty and goes on to the meta tree; locked (its lock and level
        /// shown) while no specialization has the level needed.</summary>
        static DifficultySelector DifficultySelector(string name, Transform panel, int index, int neededLevel)
        {
            var selector = Make(name, panel, typeof(Button)).AddComponent<DifficultySelector>();
            Set(Set(selector, "difficultyToSelect", Difficulties.Objects<Difficulty>()[index]), "neededUserLevel", neededLevel);
            Set(Set(selector, "runSpecializationList", Specializations), "lockState", Make("Lock", selector.transform));
            Set(selector, "lockText", Make("LockText", selector.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            selector.GetComponent<Button>().onClick.AddListener(selector.selectDifficulty);
            return selector;
        }

        /// <summary>A specialization's path toggle: its name (or, while locked, its unlock requirement) and level bar;
        /// turning it on picks the specialization.</summary>
        static MetaTreePathToggle PathTogglePrefab(PanelTweenSetting tween)
        {
            var prefab = EngineLoop.CreatePrefab("Path");
            var toggle = prefab.AddComponent<RectTransform>().gameObject.AddComponent<Toggle>();
            var path = prefab.AddComponent<MetaTreePathToggle>();
            Set(Set(Set(path, "sizeTweenSetting", tween), "colorTweenSetting", tween), "toggle", toggle);
            Set(Set(path, "rect", prefab.GetComponent<RectTransform>()), "colorableBaseImages", new Image[0]);
            Set(Set(path, "colorableDetailImages", new Image[0]), "colorableDetailTexts", new TextMeshProUGUI[0]);
            var bar = Fill(Ui<RunSpecializationProgressBar>("barContainer", prefab.transform));
            var requirement = Ui("unlockRequirementObject", prefab.transform);
            requirement.SetActive(false); // shown while locked
            Set(Set(path, "barContainer", bar.gameObject), "unlockRequirementObject", requirement);
            Set(path, "unlockRequirement", Ui<TextMeshProUGUI>("unlockRequirement", requirement.transform));
            toggle.onValueChanged.AddListener(path.ValueChanges);
            return Fill(path);
        }

        /// <summary>A node of the meta tree: the initial or unlockable's picture, the level that opens it, its lock; pointing at
        /// it shows its entry in the info bubble.</summary>
        static MetaTreeNode MetaTreeNodePrefab()
        {
            var node = EngineLoop.CreatePrefab("Node").AddComponent<RectTransform>().gameObject.AddComponent<MetaTreeNode>();
            Set(node, "layout", node.gameObject.AddComponent<LayoutElement>());
            Set(node.gameObject.AddComponent<SelectableIconEvents>(), "selectableIcon", node);
            return node;
        }
    }
}
