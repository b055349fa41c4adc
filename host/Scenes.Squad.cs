// The "Game" scene's pieces for directing the squad: the squad controls (hold the mouse or a controller button to move or
// attack a position, regroup on release).
// The menu's pieces for a controller: the event system, a settings panel and its button pressed by a controller action.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the squad's regroup token, one of those the squad's survivors look for targets on.</summary>
        const int SquadTokenLayer = 8;

        /// <summary>Adds to the "Game" scene (after its truck and camera) the world mouse clicker, the regroup tactic with its
        /// token, and the squad's hold-to-direct control.</summary>
        static void AddSquadControl()
        {
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var token = Make("Regroup Token", null, typeof(CircleCollider2D), typeof(SquadRegroupToken));
            token.layer = SquadTokenLayer;
            token.GetComponent<CircleCollider2D>().isTrigger = true;
            var tactic = Make("Squad Regroup", null, typeof(SquadRegroupTactic)).GetComponent<SquadRegroupTactic>();
            Set(tactic, "regroupToken", token.GetComponent<SquadRegroupToken>());
            Set(tactic, "survivorTruck", Object.FindObjectOfType<SurvivorTruck>());

            var control = Make("Player Target", null);
            control.SetActive(false);
            Set(control.AddComponent<ShootAtPlayerTarget>(), "requiredHoldTime", 0.2f);
            control.SetActive(true);
        }

        /// <summary>Adds to the menu scene the event system, the input information, the default-button selector for
        /// controllers, and a settings panel with its button: the controller's "Menu" action presses the button (while the
        /// panel is closed), the button opens the panel, "UICancel" closes it.</summary>
        static void AddControllerMenu()
        {
            Make("EventSystem", null, typeof(EventSystem));
            Make("InputInformation", null, typeof(InputInformation));
            Make("DefaultControllerButtonSelector", null, typeof(DefaultControllerButtonSelector));
            var canvas = GameObject.Find("Canvas").transform;
            var settings = AddSettingsMenu(canvas);

            var button = Make("Settings Button", canvas, typeof(Button), typeof(DefaultControllerButton));
            button.SetActive(false);
            button.GetComponent<Button>().onClick.AddListener(settings.Toggle);
            Set(button.AddComponent<ControllerTriggeredButton>(), "buttonKey", RewiredButtonKey.Menu);
            Set(button.AddComponent<ControllerTriggerPanelDependancy>(), "panelsMustBeClosed", new AbstractExpandablePanel[] { settings });
            Set(button.GetComponent<ControllerTriggerPanelDependancy>(), "panelsMustBeOpened", new AbstractExpandablePanel[0]);
            button.SetActive(true);
        }

        /// <summary>The settings panel under the canvas (the menu's, and the Game scene's that the pause menu opens); its
        /// tweens run in real time, so that it opens while the game is paused.</summary>
        static SettingsMenu AddSettingsMenu(Transform canvas)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var menu = Make("Settings Menu", canvas);
            menu.SetActive(false);
            var settings = Set(Set(menu.AddComponent<SettingsMenu>(), "tweenSetting", tween), "ignoreTimeScale", true);
            Set(settings, "canvasGroup", menu.AddComponent<CanvasGroup>());
            Set(settings, "background", Make("Background", menu.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            var panel = Make("Panel", menu.transform);
            Set(settings, "panel", panel.transform);
            Set(settings, "mainSettingsCanvases", new[] { Make("Main", panel.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>() });
            Set(settings, "twitchSettingsCanvases", new CanvasGroup[0]);
            menu.SetActive(true);
            return settings;
        }
    }
}
