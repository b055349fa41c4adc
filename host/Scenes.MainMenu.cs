// The "Main Menu" scene: the menu and its holiday specials.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMainMenu()
        {
            UnityEngine.Object.DontDestroyOnLoad(Make("SaveOnQuit", null, typeof(SaveAndCloseFileSystemOnDestroy)));
            var canvas = Make("Canvas", null, typeof(Canvas));

            var specials = new HolidaySpec[Holidays.Length];
            for (int i = 0; i < Holidays.Length; i++)
            {
                var decoration = Make(Holidays[i].name + " Decoration", null);
                decoration.SetActive(false);
                specials[i] = new HolidaySpec { holiday = Holidays[i], objectsToActivateOnSpecial = new[] { decoration } };
            }
            Set(Make("Holiday Specials", null, typeof(HolidaySpecialManager)).GetComponent<HolidaySpecialManager>(), "holidaySpecifications", specials);

            // First the pieces that others look up as they wake: the event system, input information, controller button
            // selector and settings panel; the encyclopedia, whose states the achievements unlock and whose info bubble the
            // daily panel and the meta tree use.
            AddControllerMenu();
            AddEncyclopedia(canvas.transform);
            AddMetaPanels(canvas.transform);
            AddPlatformPanels(canvas.transform);

            // The daily challenge (J05), asking the daily server at DailyInfoProvider.
            AddDaily(canvas.transform);

            // The menu: the save with the run persister, the specializations' progress, the encyclopedia's and skins' states as its sub-persisters, Continue (the
            // saved run), the tutorial check, and the run's choice of difficulty and specialization.
            var persistency = RunPersistency();
            var save = ScriptableObject.CreateInstance<SaveGameManager>();
            Set(save, "subPersisterProviders", new ScriptableObject[] { persistency, SpecializationProgress(), EncyclopediaStates, SkinUnlocks });
            MenuRunParts();
            var continueButton = Make("Continue", canvas.transform, typeof(Button));
            Set(Make("Cutscene Loader", null, typeof(CutsceneLoader)).GetComponent<CutsceneLoader>(), "toHide", new[] { canvas });
            Set(Make("Tutorial Checker", null, typeof(TutorialCompletedChecker)).GetComponent<TutorialCompletedChecker>(), "runSpecializations", Specializations);
            var difficultyUi = AddRunChoice(canvas.transform);
            AddMenuTutorial(canvas.transform);
            var menu = Make("Main Menu Controller", null);
            menu.SetActive(false);
            var controller = menu.AddComponent<MainMenuController>();
            Set(controller, "saveGameManager", save);
            Set(controller, "persistency", persistency);
            Set(controller, "continueButton", continueButton);
            Set(controller, "diffUi", difficultyUi);
            var newRun = Make("New Run", canvas.transform, typeof(Button));
            newRun.GetComponent<Button>().onClick.AddListener(controller.StartNewRun);
            continueButton.GetComponent<Button>().onClick.AddListener(controller.StartGame);
            menu.SetActive(true);

            AddLoadingScreen();
            AddWinStreaks(canvas.transform, continueButton); // J45: the streak on Continue, the streaks' board
            var quit = Make("Quit", canvas.transform, typeof(Button), typeof(QuitApplication));
            quit.GetComponent<Button>().onClick.AddListener(quit.GetComponent<QuitApplication>().QuitApp);

            // The meta objective slots, and the credits (J07).
            AddObjectiveSystem(canvas.transform);
            AddCredits(canvas.transform);
            // J54: the menu's buttons in a column for a pad, Continue (or else New Run) its default button.
            Set(continueButton.AddComponent<DefaultControllerButton>(), "priority", 2);
            Set(newRun.AddComponent<DefaultControllerButton>(), "priority", 1);
            PlaceColumn(canvas.transform, "Continue", "New Run", "Daily", "Encyclopedia Button", "Settings Button", "Credits", "Quit");
            AddMenuTutorialGates(canvas.transform); // J02, J04: Daily once the tutorial is done
            AddMenuPad(canvas.transform); // J54: the column skips hidden buttons; the meta tree follows a pad's selection
            AddMenuReadouts(canvas.transform); // J05, J45, J52: the daily's new-day mark and time left, the streak warning, the shop's bonus
        }

        /// <summary>The menu's tutorial parts: the teacher's bubble (its speech bubbles on the left, right and center) and its
        /// hints on the meta tree's first opening after the tutorial (SpecializationTutorial); the prompt that the settings'
        /// Reset Tutorial asks with.</summary>
        static void AddMenuTutorial(Transform canvas)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var teacherObject = Ui("TeacherBubble", canvas, typeof(CanvasGroup));
            teacherObject.SetActive(false);
            var teacher = Set(teacherObject.AddComponent<TeacherBubble>(), "tweenSetting", tween);
            foreach (var side in new[] { "left", "right", "center" })
            {
                var bubble = Ui(side + "SpeechBubble", teacher.transform, typeof(CanvasGroup), typeof(TeacherSpeechBubble)).GetComponent<TeacherSpeechBubble>();
                Set(Set(Set(bubble, "tweenSetting", tween), "speechSound", Sound("speech")), "textField", Ui<TextMeshProUGUI>("Text", bubble.transform));
                Set(teacher, side + "SpeechBubble", bubble);
            }
            Fill(teacher);
            teacherObject.SetActive(true);
            Make("SpecializationTutorial", null, typeof(SpecializationTutorial));
            AddPopup(tween);
        }

        static RunPersistencyManager runPersistency;
        static GameObject runSpecialization;
        static MapPieceManager runMapPieces;

        /// <summary>The run's map pieces, which the run persister saves.</summary>
        public static MapPieceManager RunMapPieces()
        {
            RunPersistency();
            return runMapPieces;
        }

        /// <summary>The run persister both the menu's and the Game scene's save hold, made once a session (the
        /// session's end takes the holder of the run's choices with it): the survivors' skins (one a skill, Skills()), the difficulties and run
        /// specializations a saved run names (RunChoices), the run's map pieces.</summary>
        public static RunPersistencyManager RunPersistency()
        {
            if (runSpecialization != null) return runPersistency;
            runSpecialization = RunChoices();

            var names = Set(ScriptableObject.CreateInstance<NameGenerator>(), "possibleNames", new[] { "Alex", "Sam", "Kim", "Robin" });
            var skills = Skills();
            var skins = new ScriptableObject[skills.Length];
            for (int i = 0; i < skins.Length; i++)
            {
                var skin = Set(Set(ScriptableObject.CreateInstance<CharacterSkinDefinition>(), "skinId", "skin" + i), "skill", skills[i]);
                skins[i] = Set(Set(skin, "forenameGenerator", names), "surnameGenerator", names);
            }
            runPersistency = ScriptableObject.CreateInstance<RunPersistencyManager>();
            Set(runPersistency, "_skins", Set(ScriptableObject.CreateInstance<AvailableCharacterSkins>(), "objects", skins));
            Set(Set(runPersistency, "difficultyList", Difficulties), "runSpecializationList", Specializations);
            runMapPieces = Set(ScriptableObject.CreateInstance<MapPieceManager>(), "pieceRepresentations", new Sprite[4]);
            Set(runPersistency, "mapPieceManager", runMapPieces);
            return runPersistency;
        }

        static HolidayObject Holiday(string name, int startDay, int startMonth, int durationInDays)
        {
            var holiday = ScriptableObject.CreateInstance<HolidayObject>();
            holiday.name = name;
            Set(holiday, "startDay", startDay);
            Set(holiday, "startMonth", startMonth);
            return Set(holiday, "durationInDays", durationInDays);
        }
    }
}
