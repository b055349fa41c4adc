// The "Game" scene's pause (job J06): the pause menu that the Menu action or the HUD's pause button opens (resume,
// settings, help pages, back to the menu, quit), the settings panel of the menu's builder, the help pages (the tutorial
// index, and the help button whose bubble the old tutorial manager shows), the temporary pause of the TempPause action
// during a day, and the HUD's speed toggles.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the pause menu and its panels under the canvas (after the merchant's panel, which the pause menu
        /// looks for), the temporary pause and the speed toggles; the pause menu's tweens run in real time.</summary>
        static void AddPause(Transform canvas)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var settings = AddSettingsMenu(canvas);
            var help = AddHelpPages(canvas, tween);

            var pause = Make("Pause Menu", canvas);
            pause.SetActive(false);
            var menu = Set(Set(pause.AddComponent<PauseMenu>(), "tweenSetting", tween), "ignoreTimeScale", true);
            Set(menu, "canvasGroup", pause.AddComponent<CanvasGroup>());
            Set(menu, "background", Make("Background", pause.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            var panel = Make("Panel", pause.transform).transform;
            Set(menu, "panel", panel);
            PauseButton("Resume", panel, menu.Toggle);
            PauseButton("Settings", panel, settings.Toggle);
            PauseButton("Help", panel, help.OpenAndShowTutorials);
            var back = Set(Make("Back To Menu", panel, typeof(Button)).AddComponent<BackToMenuButton>(), "useDailyModePrompt", true);
            back.GetComponent<Button>().onClick.AddListener(back.OnPressed);
            var quit = Make("Quit", panel, typeof(Button)).AddComponent<QuitApplication>();
            quit.GetComponent<Button>().onClick.AddListener(quit.QuitApp);
            pause.SetActive(true);

            var onScreen = Make("Pause", canvas);
            onScreen.SetActive(false);
            var pauseButton = onScreen.AddComponent<PauseButton>();
            Set(pauseButton, "button", PauseButton("Button", onScreen.transform, pauseButton.OnPressed).gameObject);
            onScreen.SetActive(true);

            Make("TemporaryPause", null, typeof(TemporaryPause));
            AddSpeedToggles(canvas);
        }

        static Button PauseButton(string name, Transform parent, UnityAction onClick)
        {
            var button = Make(name, parent, typeof(Button)).GetComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>The help pages: the tutorial index (a bubble for each page of its list: the squad, looting, the base)
        /// with its close button; and the help button on the HUD, which has the old tutorial manager show its pages (the
        /// squad's two) in the tutorial bubble, the game paused until Next has turned the last, after which the button is gone
        /// (hidden during the tutorial).</summary>
        static TutorialIndexPanel AddHelpPages(Transform canvas, PanelTweenSetting tween)
        {
            var squad = TutorialPage("tutorials/squad", "tutorials/squad_move");
            squad.followingTutorial = TutorialPage("tutorials/squad_regroup", "tutorials/squad_regroup_hold"); // its second page
            var pages = new ScriptableObject[] { squad, TutorialPage("tutorials/loot", "tutorials/loot_houses"), TutorialPage("tutorials/base", "tutorials/base_food") };

            var index = Make("Help Pages", canvas, typeof(RectTransform), typeof(CanvasGroup));
            index.SetActive(false);
            var panel = Set(Set(index.AddComponent<TutorialIndexPanel>(), "tweenSetting", tween), "background", index.GetComponent<CanvasGroup>());
            Set(Set(panel, "scaleTransform", Make("Scale", index.transform).transform), "tutorialList", Set(ScriptableObject.CreateInstance<TutorialList>(), "objects", pages));
            Set(panel, "content", Make("Content", panel.transform.Find("Scale")).transform);
            var bubble = EngineLoop.CreatePrefab("Page").AddComponent<RectTransform>().gameObject.AddComponent<TutorialIndexBubble>();
            bubble.MyButton = bubble.gameObject.AddComponent<Button>();
            Set(Set(bubble, "title", Ui<TextMeshProUGUI>("Title", bubble.transform)), "bodyTexts", HelpTexts(bubble.transform));
            Set(Set(panel, "itemPrefab", Set(bubble, "gifPlayers", new GifPlayer[0])), "CancelButton", PauseButton("Close", index.transform, () => panel.ClosePanel()));
            index.SetActive(true);

            var manager = Make("OldTutorialManager", null);
            manager.SetActive(false);
            var info = Ui("Tutorial Bubble", canvas, typeof(CanvasGroup), typeof(TutorialInfoBubble)).GetComponent<TutorialInfoBubble>();
            Set(Set(info, "tweenSetting", tween), "title", Ui<TextMeshProUGUI>("Title", info.transform));
            Set(Set(info, "bodyTexts", HelpTexts(info.transform)), "PageNumberField", Ui<TextMeshProUGUI>("Page", info.transform));
            Set(info, "gifPlayers", new GifPlayer[0]);
            var old = manager.AddComponent<OldTutorialManager>();
            Set(Set(old, "backgroundPanel", Make("Background", manager.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>()), "backgroundTween", tween);
            Set(old, "button", PauseButton("Next", info.transform, old.HandleNextButton).gameObject);
            manager.SetActive(true);
            var help = Make("Help", canvas, typeof(HideIfTutorial)); // gone while the teacher's tutorial runs
            help.SetActive(false);
            var button = help.AddComponent<TutorialButton>();
            Set(Set(button, "tutorial", squad), "bubbleOrigin", help.transform);
            PauseButton("Button", help.transform, button.HandlePress);
            help.SetActive(true);
            return panel;
        }

        static TutorialPage TutorialPage(string title, params string[] texts)
        {
            var page = Set(ScriptableObject.CreateInstance<TutorialPage>(), "tutorialTitle", title);
            page.name = title;
            return Set(page, "content", System.Array.ConvertAll(texts, text => new TutorialSegment { tutorialText = text }));
        }

        /// <summary>A page's two body texts, hidden until a page's segments fill them.</summary>
        static TextMeshProUGUI[] HelpTexts(Transform parent)
        {
            var texts = new TextMeshProUGUI[2];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = Ui<TextMeshProUGUI>("Text" + (i + 1), parent);
                texts[i].gameObject.SetActive(false);
            }
            return texts;
        }

        /// <summary>The HUD's speed toggles (1x, on; 2x; 4x) and the camera's VHS filter that the faster speeds turn on.</summary>
        static void AddSpeedToggles(Transform canvas)
        {
            Camera.main.gameObject.AddComponent<CameraFilterPack_TV_VHS>().enabled = false;
            var speed = Make("Speed", canvas, typeof(ToggleGroup));
            speed.SetActive(false);
            var manipulator = speed.AddComponent<TimeManipulator>();
            foreach (var (name, field) in new[] { ("1x", "speed1XToggle"), ("2x", "speed2XToggle"), ("4x", "speed4XToggle") })
            {
                var toggle = Make(name, speed.transform, typeof(Toggle)).GetComponent<Toggle>();
                toggle.isOn = name == "1x";
                toggle.group = speed.GetComponent<ToggleGroup>();
                Set(manipulator, field, toggle);
            }
            speed.SetActive(true);
        }
    }
}
