// The "Game" scene's pieces for directing the squad: the camera the player looks through, the squad controls (hold the
// mouse or a controller button to move or attack a position, regroup on release), and survivors that obey them.
// The menu's pieces for a controller: the event system, a settings panel and its button pressed by a controller action.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the squad's regroup token, the one the squad's survivors look for targets on.</summary>
        public const int SquadTokenLayer = 8;

        /// <summary>Adds to the "Game" scene (after its truck) the main camera with its follow camera and target, the input
        /// information, the world mouse clicker and the map-bounds keeper (each where the scene has none), the regroup tactic
        /// with its token, and the squad's hold-to-direct control. Returns that control.</summary>
        public static ShootAtPlayerTarget AddSquadControl()
        {
            // The scene's camera, map-bounds keeper, input information and world mouse clicker, made where missing.
            var proCam = Camera.main != null ? Camera.main.GetComponent<ProCamera2D>() : null;
            if (proCam == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0f, 0f, -10f);
                proCam = camera.AddComponent<ProCamera2D>();
                proCam.CameraTargets.Add(new CameraTarget { TargetTransform = Make("Camera Target", null).transform });
            }
            if (Object.FindObjectOfType<KeepTargetPointOnMap>() == null)
            {
                var keeper = Make("KeepTargetPointOnMap", null);
                keeper.SetActive(false);
                Set(keeper.AddComponent<KeepTargetPointOnMap>(), "proCam2D", proCam);
                keeper.SetActive(true);
            }
            if (Object.FindObjectOfType<InputInformation>() == null) Make("InputInformation", null, typeof(InputInformation));
            if (Object.FindObjectOfType<WorldMouseClicker>() == null) Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var token = Make("Regroup Token", null, typeof(CircleCollider2D), typeof(SquadRegroupToken));
            token.layer = SquadTokenLayer;
            token.GetComponent<CircleCollider2D>().isTrigger = true;
            var tactic = Make("Squad Regroup", null, typeof(SquadRegroupTactic)).GetComponent<SquadRegroupTactic>();
            Set(tactic, "regroupToken", token.GetComponent<SquadRegroupToken>());
            Set(tactic, "survivorTruck", Object.FindObjectOfType<SurvivorTruck>());

            var control = Make("Player Target", null);
            control.SetActive(false);
            var shoot = Set(control.AddComponent<ShootAtPlayerTarget>(), "requiredHoldTime", 0.2f);
            control.SetActive(true);
            return shoot;
        }

        /// <summary>A survivor in the scene (the survivor manager takes it into the team when the day begins),
        /// with the handlers the squad controls steer: movement to the regroup token, fighting, auto-fight and the line to its
        /// target; with a gun (as Survivor gives it) when damage is given. Call after AddSquadControl.</summary>
        public static CharacterBehaviour SquadSurvivor(int health, float gunDamage = 0f)
        {
            var go = Make("Survivor", null, typeof(CircleCollider2D), typeof(AIPathDDFast));
            go.SetActive(false);
            var survivor = Set(go.AddComponent<CharacterBehaviour>(), "targetLayers", (LayerMask)(1 << SquadTokenLayer));
            go.AddComponent<SquadMovementHandler>();
            Set(go.AddComponent<FightHandler>(), "muzzleTransform", Make("Muzzle", go.transform).transform);
            go.AddComponent<AutoFightController>();
            var line = Make("Line", go.transform, typeof(LineRenderer));
            line.SetActive(false);
            Set(line.AddComponent<LineToTarget>(), "lineRenderer", line.GetComponent<LineRenderer>());
            line.SetActive(true);
            if (gunDamage > 0f)
                Set(go.AddComponent<AttackExecuter>(), "muzzleFlash", Make("Flash", go.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            go.SetActive(true);
            survivor.AssignCharacter(new Character(new CharacterStats(health, 0, 0, 0, 0), Skinned()));
            if (gunDamage > 0f)
            {
                var info = GunInformation(new BaseWeaponStats { _damage = gunDamage, _range = 10f, _attacksPerSeconds = 1f,
                    _ammoInClip = 10f, _reloadDuration = 1f, _bulletSpeed = 20f, _precision = 100f, _damageType = DamageType.Kinetic });
                new WeaponInstance { WeaponType = Set(ScriptableObject.CreateInstance<WeaponTypeSpecification>(), "weaponType", info) }.Equip(survivor);
            }
            return survivor;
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
