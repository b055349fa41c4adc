// The "Game" scene's pieces for directing the squad: the camera the player looks through, the squad controls (hold the
// mouse or a controller button to move or attack a position, regroup on release), and survivors that obey them.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the squad's regroup token, the one the squad's survivors look for targets on.</summary>
        public const int SquadTokenLayer = 8;

        /// <summary>Adds to the loaded "Game" scene (which holds the truck) the main camera with its follow camera and target,
        /// the input information, the world mouse clicker, the map-bounds keeper, the regroup tactic with its token, and
        /// the squad's hold-to-direct control. Returns that control.</summary>
        public static ShootAtPlayerTarget AddSquadControl()
        {
            var camera = Make("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            var proCam = camera.AddComponent<ProCamera2D>();
            proCam.CameraTargets.Add(new CameraTarget { TargetTransform = Make("Camera Target", null).transform });
            var keeper = Make("KeepTargetPointOnMap", null);
            keeper.SetActive(false);
            Set(keeper.AddComponent<KeepTargetPointOnMap>(), "proCam2D", proCam);
            keeper.SetActive(true);

            Make("InputInformation", null, typeof(InputInformation));
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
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
        /// target. Call after AddSquadControl.</summary>
        public static CharacterBehaviour SquadSurvivor(int health)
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
            go.SetActive(true);
            survivor.AssignCharacter(new Character(new CharacterStats(health, 0, 0, 0, 0), null));
            return survivor;
        }
    }
}
