// The settings panel (the menu's, and the Game scene's that the pause menu opens) with its controls: music and effects
// volume, sound on/off, health-bar display, language, screen shake, target indicators and zoom invert, and what they act on
// in the Game scene (the survivors' health bars, the explosions' shake); and the pieces a pad needs (J54): the event
// systems' input module, the default-button selector, the menu's buttons in a column.
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The scene's event system (made when the scene has none yet) with the UI input module a pad and the keys
        /// navigate with, and the selector of the default button when a pad is the device in use.</summary>
        static void AddPadNavigation()
        {
            var events = Object.FindObjectOfType<EventSystem>()?.gameObject ?? Make("EventSystem", null, typeof(EventSystem));
            if (events.GetComponent<RewiredStandaloneInputModule>() == null) events.AddComponent<RewiredStandaloneInputModule>();
            if (Object.FindObjectOfType<DefaultControllerButtonSelector>() == null)
                Make("DefaultControllerButtonSelector", null, typeof(DefaultControllerButtonSelector));
        }

        /// <summary>A survivor's health bar (on the character prefab): the game's SurvivorHealthBar sizes it, and shows its
        /// text, by the health-bar display setting.</summary>
        static void AddHealthBar(GameObject character)
        {
            var bar = Make("Health Bar", character.transform, typeof(RectTransform));
            bar.SetActive(false);
            var health = Set(bar.AddComponent<SurvivorHealthBar>(), "textObject", Make("Text", bar.transform, typeof(Text)));
            Set(Set(health, "tweenDuration", 0.2f), "playerLayerMask", (LayerMask)(1 << SurvivorLayer));
            bar.SetActive(true);
        }

        /// <summary>The Game scene's explosion shake: the camera's shake, and the game's ExplosionShakeManager that the
        /// airstrike's explosions ask (it shakes only while the screen-shake setting is on, less the further off they are).</summary>
        static void AddExplosionShake()
        {
            var camera = Camera.main.gameObject;
            if (camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>() == null) camera.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
            var manager = Make("ExplosionShakeManager", null);
            manager.SetActive(false);
            var shake = Set(manager.AddComponent<ExplosionShakeManager>(), "preset", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
            Set(shake, "cameraDistanceProxy", camera.transform);
            manager.SetActive(true);
            var explosion = EngineLoop.CreatePrefab("Explosion");
            explosion.AddComponent<TriggerExplosionShake>();
            var bomb = Get<GameObject>(Object.FindObjectOfType<AirstrikeLauncher>().AirstrikePrefab.GetComponent<Airstrike>(), "bombPrefab");
            Set(bomb.GetComponent<Explodable>(), "explosion", explosion);
        }

        /// <summary>Links the controls in a column, top to bottom, as the scene's explicit navigation does: a pad moves up
        /// and down between neighbours (left and right are free for a slider).</summary>
        static void PlaceColumn(Transform parent, params string[] names)
        {
            var column = System.Array.ConvertAll(names, n => parent.Find(n).GetComponent<Selectable>());
            for (int i = 0; i < column.Length; i++)
                column[i].navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = i > 0 ? column[i - 1] : null,
                    selectOnDown = i + 1 < column.Length ? column[i + 1] : null
                };
        }

        /// <summary>Adds to the menu scene the event system with its input module, the input information, the default-button
        /// selector for controllers, and a settings panel with its button: the controller's "Menu" action presses the button (while the
        /// panel is closed), the button opens the panel, "UICancel" closes it.</summary>
        static void AddControllerMenu()
        {
            AddPadNavigation();
            Make("InputInformation", null, typeof(InputInformation));
            var canvas = GameObject.Find("Canvas").transform;
            var button = Make("Settings Button", canvas, typeof(Button), typeof(DefaultControllerButton));
            button.SetActive(false);
            var settings = AddSettingsMenu(canvas, button.GetComponent<DefaultControllerButton>());
            button.GetComponent<Button>().onClick.AddListener(settings.Toggle);
            Set(button.AddComponent<ControllerTriggeredButton>(), "buttonKey", RewiredButtonKey.Menu);
            Set(button.AddComponent<ControllerTriggerPanelDependancy>(), "panelsMustBeClosed", new AbstractExpandablePanel[] { settings });
            Set(button.GetComponent<ControllerTriggerPanelDependancy>(), "panelsMustBeOpened", new AbstractExpandablePanel[0]);
            button.SetActive(true);
        }

        /// <summary>The settings panel under the canvas (the menu's, and the Game scene's that the pause menu opens) with its
        /// controls in a column, and the scene's volume manager; its tweens run in real time, so that it opens while the game
        /// is paused.</summary>
        static SettingsMenu AddSettingsMenu(Transform canvas, DefaultControllerButton opener = null)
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
            var main = Make("Main", panel.transform, typeof(CanvasGroup));
            Set(settings, "mainSettingsCanvases", new[] { main.GetComponent<CanvasGroup>() });
            Set(settings, "twitchSettingsCanvases", new CanvasGroup[0]);
            if (Object.FindObjectOfType<VolumeManager>() == null)
                Set(Make("VolumeManager", null, typeof(VolumeManager)).GetComponent<VolumeManager>(), "audioMixer", new UnityEngine.Audio.AudioMixer());
            var music = VolumeControl(main.transform, "Music", true);
            VolumeControl(main.transform, "Effects", false);
            var sound = Make("Sound", main.transform, typeof(Button), typeof(SoundButton));
            Make("Label", sound.transform, typeof(Text));
            sound.GetComponent<Button>().onClick.AddListener(sound.GetComponent<SoundButton>().ToggleSound);
            var bars = Make("Health Bars", main.transform, typeof(TMPro.TMP_Dropdown));
            bars.SetActive(false);
            Set(bars.AddComponent<HealthBarDisplaySetting>(), "dropdown", bars.GetComponent<TMPro.TMP_Dropdown>());
            bars.SetActive(true);
            Set(Make("Language", main.transform, typeof(TMPro.TMP_Dropdown)).AddComponent<SetLanguageDropdownExtended>(), "languageKeyPrefix", "Languages/");
            Make("Screen Shake", main.transform, typeof(Toggle), typeof(ScreenShakeSetting));
            Make("Target Indicators", main.transform, typeof(Toggle), typeof(TargetIndicatorsSetting));
            Make("Zoom Invert", main.transform, typeof(Toggle), typeof(ZoomInvert));
            Make("Back", main.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(settings.HandleBackButton);
            var reset = Make("Reset Tutorial", main.transform, typeof(Button)).AddComponent<ResetTutorial>(); // hidden outside the menu
            reset.GetComponent<Button>().onClick.AddListener(reset.TryToResetTutorial);
            PlaceColumn(main.transform, "Music", "Effects", "Sound", "Health Bars", "Language", "Screen Shake", "Target Indicators", "Zoom Invert", "Back", "Reset Tutorial");
            // With a pad, opening the panel selects the music volume; closing it, the button that opened it.
            var select = menu.AddComponent<SelectButtonOnPanelChange>();
            Set(select, "buttonsOnOpen", new[] { music.AddComponent<DefaultControllerButton>() });
            Set(select, "buttonsOnClose", opener != null ? new[] { opener } : new DefaultControllerButton[0]);
            menu.SetActive(true);
            return settings;
        }

        /// <summary>A volume slider (ten steps; a pad's left and right move it) that saves the volume when it is let go or
        /// left.</summary>
        static GameObject VolumeControl(Transform parent, string name, bool music)
        {
            var go = Make(name, parent, typeof(Slider), typeof(EventTrigger));
            var slider = go.GetComponent<Slider>();
            slider.wholeNumbers = true;
            slider.maxValue = 10f;
            var volume = Set(Set(go.AddComponent<VolumeSlider>(), "music", music), "slider", slider);
            slider.onValueChanged.AddListener(volume.UpdateValue);
            foreach (var id in new[] { EventTriggerType.PointerUp, EventTriggerType.Deselect })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddListener(_ => volume.Finish());
                go.GetComponent<EventTrigger>().triggers.Add(entry);
            }
            return go;
        }
    }
}
